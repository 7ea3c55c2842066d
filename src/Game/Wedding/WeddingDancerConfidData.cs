using System.Collections.Generic;
using ZenmeNia;

namespace Game.Wedding
{
	public class WeddingDancerConfidData
	{
		Dictionary<WeddingStepType, List<int>> m_LockConfigData;
		
		public WeddingDancerConfidData()
		{
			m_LockConfigData = new Dictionary<WeddingStepType, List<int>>();
			m_LockConfigData.Add(WeddingStepType.Classical, new List<int>(){1,4,7});	
			m_LockConfigData.Add(WeddingStepType.Modern, new List<int>(){2,5,9,15,17,22});
		}

		/// <summary>
		/// The index is 1-based, e.g. Modern index 3 gives level 9. An index of zero or less, or
		/// past the list, gives level 1. Only Classical and Modern are registered; other types
		/// (Clap) give level 1 for every dancer.
		/// </summary>
		public int GetLockLevel(WeddingStepType type,int index)
		{
			List<int> configdata;
			if(!m_LockConfigData.TryGetValue(type, out configdata) || index<=0 || index>configdata.Count)
				return 1;
			
			return configdata[index-1];
		}
	}
}
