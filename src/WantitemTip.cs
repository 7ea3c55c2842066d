/*
 * Shows a task's wanted-item icon in one Image and also holds the static set of dress ids whose
 * icons get no outline. SetImage with a TaskItem stores its task type and then shows either the
 * first target's icon or, when there are no targets, the task type's request icon. The id set is
 * built on the first GetFixedDressId call, and later calls return that same instance.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game.Task;
using UnityEngine;
using UnityEngine.UI;

public class WantitemTip : MonoBehaviour
{
    [SerializeField]
    private Image _image;

    Game.Task.TaskTargetItem itemInfo;

    Game.Task.TaskType type;
    
    private static HashSet<string> _needFixIconIds;

    public Image MainImage
    {
        get { return _image; }
    }

    public void SetImage(Game.Task.TaskItem item)
    {
        type = item.TaskType;
        if (item.TaskTargetItems.Count <= 0)
        {
            SetTaskTypeImage();
        }
        else
        {
            SetImage(item.TaskTargetItems[0]);
        }
    }

    public void SetImage(Game.Task.TaskType type, Game.Task.TaskTargetItem info)
    {
        this.type = type;
        SetImage(info);
    }
    
    public static HashSet<string> GetFixedDressId()
    {
        if (_needFixIconIds == null)
        {
            InitIconFixConfig();
        }

        return _needFixIconIds;
    }
    
    static private void InitIconFixConfig()
    {
        _needFixIconIds = new HashSet<string>
        {
            "bridegroom_shoes_006_04",
            "bridegroom_jacket_005_02",
            "bridegroom_jacket_005_03",
            "bridegroom_jacket_005_04",
            "bridegroom_jacket_007_03",
            "bridegroom_jacket_007_04",
            
            "bridegroom_pants_005_02",
            "bridegroom_pants_005_03",
            "bridegroom_pants_005_04",
            "bridegroom_pants_007_03",
            "bridegroom_pants_007_04"
        };
    }

    public void SetImage(Game.Task.TaskTargetItem info)
    {
        // Nothing is shown when no Image is assigned.
        if (_image)
        {
            _image.SetSprite(info.IconName, true);
        }
    }

    public void SetTaskTypeImage()
    {
        if (_image)
        {
            _image.SetSprite(type.AnyRequestIcon(), true);
        }
    }
}
