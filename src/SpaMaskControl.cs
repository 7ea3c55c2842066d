/*
 * Runs a face-mask step where cucumber slices are pasted onto a face and then taken off again.
 * Start finds every SpaPasteButton under this object and gives each paste and remove callbacks
 * that change one shared counter. Once the cleanser check passes and two slices are on, the mask
 * is shown and a tray is spawned a single time. Taking the slices off counts back down, and at
 * zero the nozzle returns and dragging is enabled again. The role-select and normal-state signals
 * hide the slices and the tray.
 */
using System;
using UnityEngine;
using ZenmeNia;
using TabTale;

public class SpaMaskControl : GameView
{
    [SerializeField]
    GameObject m_CucumberParent;
    [SerializeField]
    GameObject m_MaskParent;


    SpaPlantControl m_PlantControl;
    [SerializeField]
    SpaTrayView m_TrayPrefab;
    SpaTrayView m_Tray;
    SpaPasteButton[] m_Cucumbers;
    /// <summary>
    /// Set by the first successful CheckFaceFinished so later pastes cannot spawn a second tray.
    /// </summary>
    bool m_finisehd;
    /// <summary>
    /// Counts pastes minus removals across all slices; it is not tied to any particular button.
    /// </summary>
    int m_Cucumbercount;

    [Inject]
    public SelectRoleSignal SelectRoleSignal { get; set; }
    [Inject]
    public NormalStateSignal NormalStateSignal { get; set; }

    protected override void AddListeners ()
    {
        base.AddListeners();
        SelectRoleSignal.AddListener(HideCucumberswithargument);
        NormalStateSignal.AddListener(HideCucumbers);
    }

    protected override void RemoveListeners ()
    {
        SelectRoleSignal.RemoveListener(HideCucumberswithargument);
        NormalStateSignal.RemoveListener(HideCucumbers);
        base.RemoveListeners();
    }

    /// <summary>
    /// Adapter that drops the signal's bool so the shared hide routine can be used.
    /// </summary>
    void HideCucumberswithargument(bool isgirl)
    {
        HideCucumbers();
    }

    void HideCucumbers()
    {
        foreach (var item in m_Cucumbers)
        {
            item.gameObject.SetActive(false);
        }
        if (m_Tray != null)
        {
            m_Tray.gameObject.SetActive(false);
        }
    }

    protected override void Start ()
    {
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
        m_Cucumbers = GetComponentsInChildren<SpaPasteButton>();
        foreach (var item in m_Cucumbers)
        {
            // Each paste adds to the count and then retries the finish check, which may still wait
            // on the cleanser.
            item.onPasteFinished = delegate (SpaPasteButton button)
            {
                AddCucumber();
                CheckFaceFinished();
            };
            item.onRemoveFinished = delegate (SpaPasteButton button)
            {
                RemoveCucumber();
                // Only the removal that brings the count to zero or below restores the nozzle and
                // the SpaData flags.
                if(IsCucumberRemoveFinished())
                {
                    ShowNozzel();
                    SpaData.Instance.isPasteMask = false;
                    SpaData.Instance.canDrag = true;
                    SpaData.CharacterControl.SetEyeOpenEnable(true);
                }
                    
            };
        }
        base.Start();
    }

    protected override void OnDestroy()
    {
        if(m_Tray!=null)
        {
            Destroy(m_Tray.gameObject);
            m_Tray = null;
        }
        if(m_Cucumbers!=null)
        {
            foreach (var item in m_Cucumbers)
            {
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }
            m_Cucumbers = null;
        }
        base.OnDestroy();
    }
    public void ShowNozzel()
    {
        if (m_Tray != null)
        {
            // The tray is destroyed only after its hide finishes, and the field is cleared inside
            // that callback.
            m_Tray.Hide(delegate ()
            {
                Destroy(m_Tray.gameObject);
                m_Tray = null;
            });
        }
        m_PlantControl.nozzle.Show();
    }
    public void CheckFaceFinished()
    {
        if (!SpaData.Instance.IsCleaserFinished(true))
        {
            return;
        }
        if (!IsCucumberAddFinished())
        {
            return;
        }
        if (m_finisehd)
        {
            return;
        }
        m_finisehd = true;
        m_PlantControl.ShowMask();
        var trayObj = UnityEngine.Object.Instantiate(m_TrayPrefab.gameObject);
        trayObj.transform.SetParent(m_PlantControl.transform.parent,false);
        // Sibling index 0 puts the tray first under the plant's parent.
        trayObj.transform.SetSiblingIndex(0);
        m_Tray = trayObj.GetComponent<SpaTrayView>();
        m_Tray.Show(delegate () {
            // Slice i is sent to tray icon slot i, so the tray needs a slot for each slice.
            for (int i = 0; i < m_Cucumbers.Length; i++)
            {
                m_Cucumbers[i].PrepareRemove(m_Tray.GetIconPosTrans(i));
            }
            CocoAudio.PlaySound("sound_effect/button_click_03", false);
        });
    }

    void AddCucumber()
    {
        m_Cucumbercount++;
    }
    void RemoveCucumber()
    {
        m_Cucumbercount--;
    }
    bool IsCucumberAddFinished()
    {
        // The threshold is two no matter how many buttons were found: with three slices, the
        // second paste already finishes.
        return m_Cucumbercount >= 2;
    }
    bool IsCucumberRemoveFinished()
    {
        return m_Cucumbercount <= 0;
    }
    public void HideMask()
    {
        m_MaskParent.gameObject.SetActive(false);
        m_MaskParent.transform.SetLocal_X(0);
    }
    public void HideCucumber()
    {
        m_CucumberParent.gameObject.SetActive(false);
    }

}
