/*
 * Store page for dunks. Start collects the FloatingItem children of dunkGroupTransform as reusable
 * slots, and UpdateUI fills them with one page of CharacterManager's visible dunks, tinting,
 * locking and highlighting each one. Pressing an item selects it and shows its name and logo in
 * the preview, and UpdateButtonsUI shows the unlock panel only for dunks not yet owned. Buying
 * goes through a confirm dialog whose buttons call BuyDialogEvent or CloseDialogEvent on this
 * object by name. BuyDialogEvent unlocks the dunk, spends coins, logs analytics and refreshes the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DunkScreen : StoreScreen
{
    public Transform dunkGroupTransform;
    public FloatingItem selectedItem;
    public int selectedDunkID;

    public Transform fireParticlesTransform;
    public Transform dunkLogoTransform;

    public UIButton[] slotButtons;
    public Transform[] slotIconTransforms;

    public CCText dunkName;
    /// <summary>
    /// Holds the page last drawn; -1 forces the next UpdateUI to redraw.
    /// </summary>
    private int visiblePage;
    private List<FloatingItem> dunkList = new List<FloatingItem>();

    void Start()
    {
        foreach (Transform t in dunkGroupTransform)
        {
            FloatingItem f = t.GetComponent<FloatingItem>();
            if (f != null)
            {
                dunkList.Add(f);
            }
        }
    }

    public override void Show()
    {
        base.Show();
        // After this reset, UpdateUI preselects only a slot whose id equals 1000.
        selectedDunkID = 1000;
        visiblePage = -1;
        // Rounds up, e.g. 10 visible dunks give ceil(10/9) = 2 pages, and none gives 0.
        pageCount = (int)Mathf.Ceil(SingletonScript<CharacterManager>.i.VisibleDunks().Count / 9f);
        UpdateUI(1);
        UpdateSelectedDunks();
        // A one-time notice: once shown, the stored value is set to 113, so later visits skip it.
        if (PlayerPrefsx.GetInt("VersionNumber", 0) != 113)
        {
            Dialog d = SingletonScript<DialogManager>.i.ShowOneButtonDialog("Dunking Update", "All dunks purchased are now used during game automatically.", "Okay");
            SingletonScript<UIManager>.i.showDialogSliding.Play();
            d.SetEvent("Button 1", gameObject, "CloseDialogEvent");
            PlayerPrefsx.SetInt("VersionNumber", 113);
        }
    }

    void UpdateUI(int currentPage)
    {
        // Skips redrawing the page already shown, which keeps the current tints and selection.
        if (currentPage == visiblePage)
        {
            return;
        }
        List<Dunk> visibleDunks = SingletonScript<CharacterManager>.i.VisibleDunks();
        selectedItem = null;
        // Page 2 starts at index 9. Each slot takes the next index whether or not it is filled,
        // and slots past the end of the list are hidden.
        int listIndex = (currentPage - 1) * 9;
        foreach (FloatingItem item in dunkList)
        {
            if (listIndex < visibleDunks.Count)
            {
                item.id = visibleDunks[listIndex].id;
                item.gameObject.SetActive(true);
                item.gameObject.GetComponent<UIButton>().Show();
                Utilityx.SetVisibility(item.transform, true);
                item.logoTransform.renderer.material = SingletonScript<CharacterManager>.i.DunkForID(item.id).dunkMat;
                // Owned dunks are tinted mid grey and locked ones darker.
                if (SingletonScript<CharacterManager>.i.DunkUnlocked(item.id))
                {
                    Utilityx.SetColor(item.logoTransform, new Color(0.5f, 0.5f, 0.5f, 1f));
                }
                else
                {
                    Utilityx.SetColor(item.logoTransform, new Color(0.35f, 0.35f, 0.35f, 1f));
                }
                // The plain lock is used when the player's current level meets the dunk's required
                // level, the gold lock otherwise. The lock stays hidden once the dunk is owned.
                item.lockTransform.renderer.material = SingletonScript<LevelingScreen>.i.CurrentLevel >= SingletonScript<CharacterManager>.i.DunkForID(item.id).level ? SingletonScript<StoreManager>.i.lockMat : SingletonScript<StoreManager>.i.goldLockMat;
                Utilityx.SetVisibility(item.lockTransform, !SingletonScript<CharacterManager>.i.DunkUnlocked(item.id));
                if (item.id == selectedDunkID)
                {
                    selectedItem = item;
                    Utilityx.SetColor(selectedItem.logoTransform, Color.white);
                    dunkName.Text = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).name;
                    // Names of 8 characters or fewer give width 21, names of 16 or more give 32,
                    // and a 12-character name gives 26.5.
                    fireParticlesTransform.localScale = new Vector3(Mathf.Lerp(21f, 32f, Mathf.InverseLerp(8f, 16f, dunkName.Text.Length)), 32f, 32f);
                    dunkLogoTransform.renderer.material.mainTexture = selectedItem.logoTransform.renderer.material.mainTexture;
                }
            }
            else
            {
                item.gameObject.GetComponent<UIButton>().Hide();
                item.gameObject.SetActive(false);
            }
            listIndex++;
        }
        // If no slot matched selectedDunkID, selectedItem stays null and UpdateButtonsUI leaves
        // the unlock panel as it was.
        UpdateButtonsUI();
        visiblePage = currentPage;
    }

    public override void Hide()
    {
        base.Hide();
        // Also closes both unlock overlays so they do not stay over other screens.
        UnlockScreen.i.Hide();
        UnlockDunkScreen.i.Hide();
    }

    void UpdateSelectedDunks()
    {
    }

    void ItemPressed(UIButton button)
    {
        SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
        SingletonScript<UIManager>.i.storeSelectDunk.Play();
        // Resets every slot's tint before the pressed one is lit white; owned dunks get 0.7 grey
        // here.
        foreach (FloatingItem item in dunkList)
        {
            if (SingletonScript<CharacterManager>.i.DunkUnlocked(item.id))
            {
                Utilityx.SetColor(item.logoTransform, new Color(0.7f, 0.7f, 0.7f, 1f));
            }
            else
            {
                Utilityx.SetColor(item.logoTransform, new Color(0.35f, 0.35f, 0.35f, 1f));
            }
        }

        // The pressed button must carry a FloatingItem on the same GameObject.
        selectedItem = button.GetComponent<FloatingItem>();
        selectedDunkID = selectedItem.id;
        Utilityx.SetColor(selectedItem.logoTransform, Color.white);
        Dunk d = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id);
        dunkName.Text = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).name;
        fireParticlesTransform.localScale = new Vector3(Mathf.Lerp(21f, 32f, Mathf.InverseLerp(8f, 16f, dunkName.Text.Length)), 32f, 32f);
        dunkLogoTransform.renderer.material.mainTexture = selectedItem.logoTransform.renderer.material.mainTexture;
        UpdateButtonsUI();
    }

    void UpdateButtonsUI()
    {
        if (selectedItem == null)
        {
            return;
        }
        if (SingletonScript<CharacterManager>.i.DunkUnlocked(selectedItem.id))
        {
            UnlockDunkScreen.i.Hide();
        }
        else
        {
            // The panel receives the dunk's coin cost and required level.
            UnlockDunkScreen.i.Show(SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).cost, SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).level);
        }
    }

    void BuyPressed(UIButton button)
    {
        // Needs a selected item. A balance exactly equal to the price is enough to buy.
        int price = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).cost;
        if (price <= SingletonScript<CurrencyManager>.i.Amount)
        {
            Dialog d = SingletonScript<DialogManager>.i.ShowTwoButtonDialog("Get Dunk", "Would you like to unlock this dunk for " + price.ToString("n0") + " coins?", "Unlock Dunk", "No Thanks");
            SingletonScript<UIManager>.i.showDialogSliding.Play();
            // Dialog buttons call methods on this GameObject by name, so renaming BuyDialogEvent
            // or CloseDialogEvent breaks them.
            d.SetEvent("Button 1", gameObject, "BuyDialogEvent");
            d.SetEvent("Cancel Button", gameObject, "CloseDialogEvent");
        }
        else
        {
            SingletonScript<StoreManager>.i.ShowNotEnoughGasCapsDialog("dunks", price);
        }
    }

    void BuyDialogEvent(Dialog dialog)
    {
        // The price is read before the dunk is unlocked, then the dialog is closed before any
        // state changes.
        int price = SingletonScript<CharacterManager>.i.DunkForID(selectedItem.id).cost;
        dialog.Close();
        selectedItem.Unlock();
        SingletonScript<CharacterManager>.i.UnlockDunk(selectedItem.id);
        SingletonScript<CurrencyManager>.i.Spend(price);
        SingletonScript<SessionMManager>.i.LogAction("unlock_item");
        Dictionary<string, string> event_values = new Dictionary<string, string>();
        event_values["Object"] = selectedItem.id.ToString();
        Analytics.TrackEvent("Buy Dunk", event_values);
        UnlockScreen.i.Hide();
        UnlockDunkScreen.i.Hide();
        UpdateSelectedDunks();
        // The dunk now counts as unlocked, so this hides the unlock panel.
        UpdateButtonsUI();
        SingletonScript<UIManager>.i.buyCrumb.Play();
    }

    void CloseDialogEvent(Dialog d)
    {
        // Shared close handler for the notice dialog and for the Cancel button of the purchase
        // dialog.
        SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
        d.Close();
    }
}
