/*
 * Data record for one role: its ID, name, body-shape entries, makeup data, and the item lists for
 * task dress, hair and basic dress. The list fields start as empty lists.
 */
using UnityEngine;
using Game;
using Game.Makeup;
using System.Collections.Generic;
/// <summary>
/// 角色信息
/// </summary>
public class GameRoleDB
{
    //角色ID
    public GameRoleID roleID;
    //角色名字
    public string name = "Coco";

    //角色体型数据
    public List<GameCharacterHomeData> CharacterHomeDatas= new List<GameCharacterHomeData>();

    //角色化妆信息
    public MakeupRoleData MakeUpData = MakeupRoleData.GetDefaultData();
    //角色衣服信息
    public List<string> CharacterDressDatas = new List<string> ();
    //角色头发信息
    public List<string> CharacterHairDatas = new List<string>();

	//基础时装数据
	public List<string> CharacterBasicDressDatas = new List<string>();
	/// <summary>
	/// Sets only roleID; every other field keeps its initial default.
	/// </summary>
	public static  GameRoleDB CreateRoleDB(GameRoleID  roleid)
	{
		return new GameRoleDB() { roleID = roleid };
	}
}
