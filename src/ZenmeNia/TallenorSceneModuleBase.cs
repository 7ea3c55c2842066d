/*
 * Extends the module base with two slots: the scene object the module manages and the module's
 * data. Both are plain field-backed properties with no checks, and they stay null until assigned.
 */
using strange.extensions.context.api;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    ///   <para>这个是场景 模块的基类</para>
    /// </summary>
    public class TallenorSceneModuleBase : TallenorModuleBase
    {

        private TallenorGenericSceneBase m_SceneManager;
        private TallenorSceneModuleData m_Data;
        

        /// <summary>
        /// 模块管理的场景对象
        /// </summary>
        public TallenorGenericSceneBase SceneManager
        {
            get
            {
                return this.m_SceneManager;
            }
            set
            {
                this.m_SceneManager = value;
            }
        }

        /// <summary>
        /// 模块的数据
        /// </summary>
        public TallenorSceneModuleData Data
        {
            get
            {
                return this.m_Data;
            }
            set
            {
                this.m_Data = value;
            }
        }
    }
}
