/*
 * Wraps a persisted state data object with typed properties for customer lists, the main role
 * name, FTUE progress, tracking flags and guide counters. Only the CustomersDictionary setter,
 * RestGuide and PublicSave call Save. Every other setter changes only the in-memory data. Callers
 * must therefore call PublicSave afterwards to keep those changes.
 */
using System.Collections.Generic;
using TabTale;
using Game.FTUE;

public class GameRoleStateModel : StateModel<GameRoleStateData>
{
    public Dictionary<string, List<GameRoleDB>> CustomersDictionary
    {
        get
        {
            return _data.CustomersDictionary;
        }
        set
        {
            _data.CustomersDictionary = value;
            // Assigning a new dictionary saves right away; changing the existing dictionary in
            // place does not, so PublicSave is needed in that case.
            Save();
        }
    }

    public string MainRoleName {
        get{
            return _data.MianRoleName;
        }
        set{
            // No Save here; the new value persists only when a later call saves.
            _data.MianRoleName = value;
        }
    }

    public bool IsFtueFinished
    {
        get
        {
            return _data.IsFtueFinished;
        }
        set
        {
            // Like most setters below, this one changes only the in-memory data.
            _data.IsFtueFinished = value;
        }
    }

    public bool IsIntroFinished
    {
        get
        {
            return _data.IsIntroFinished;
        }
        set
        {
            _data.IsIntroFinished = value;
        }
    }

    public FtueStep FtueCurStep
    {
        get
        {
            return _data.FtueCurStep;
        }
        set
        {
            _data.FtueCurStep = value;
        }
    }

    public bool IsDuItemHaveTracked
    {
        get
        {
            return _data.IsDuItemHaveTracked;
        }
        set
        {
            _data.IsDuItemHaveTracked = value;
        }
    }

    public bool IsBoyItemTracked
    {
        get
        {
            return _data.IsDuBoyItemTracked;
        }
        set
        {
            _data.IsDuBoyItemTracked = value;
        }
    }

    public bool IsDuGenderTracked
    {
        get
        {
            return _data.IsDuGenderTracked;
        }
        set
        {
            _data.IsDuGenderTracked = value;
        }
    }

    public bool IsMuGenderTracked
    {
        get
        {
            return _data.IsMuGenderTracked;
        }
        set
        {
            _data.IsMuGenderTracked = value;
        }
    }

    public bool IsWeddingPhotoGuided
    {
        get
        {
            return _data.IsWeddingPhotoGuided;
        }
        set
        {
            _data.IsWeddingPhotoGuided = value;
        }
    }

    public bool IsGuessingGuided
    {
        get
        {
            return _data.IsGuessingGuided;
        }
        set
        {
            _data.IsGuessingGuided = value;
        }
    }

    public int HaveGuideCount
    {
        get
        {
            return _data.HaveGuideCount;
        }
        set
        {
            _data.HaveGuideCount = value;
        }
    }

    public int DDNAGuideTotal {
        get
        {
            return _data.DDNAGuideTotal;
        }
        set
        {
            _data.DDNAGuideTotal = value;
        }
    }

    public void RestGuide()
    {
        // The data object clears its guide fields, and Save follows so the reset is stored at
        // once.
        _data.ResetGuideData();
        Save();
    }

    public void PublicSave()
    {
        // Lets outside code store changes made through the setters that do not save.
        Save();
    }
}
