/*
 * Component put on each created role. It holds the GameRoleDB the role was built from and whether
 * the role now wears its basic dress, so that roles can be found and re-dressed later.
 */
using Game.Makeup;
using UnityEngine;

public class CharacterBindInfo : TabTale.GameView
{
    private GameRoleDB _gameRoleDB;

    private bool _useBasicDress;

    public GameRoleDB GameRoleDB
    {
        get
        {
            return _gameRoleDB;
        }
    }

    public void InitData(GameRoleDB roleInfo, bool basicDress)
    {
        _gameRoleDB = roleInfo;
        _useBasicDress = basicDress;
    }

    public Game.GameRoleID RoleId
    {
        get
        {
            // This throws if InitData has not been called first, because _gameRoleDB is still
            // null.
            return _gameRoleDB.roleID;
        }
    }

    public bool UseBasicDress
    {
        get
        {
            return _useBasicDress;
        }
        set
        {
            _useBasicDress = value;
        }
    }
}
