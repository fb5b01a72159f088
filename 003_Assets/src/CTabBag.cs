/*
 * Bag tab that shows one of three item grids at a time inside a shared scroll view. Init enables
 * or greys out the second and third buttons based on counts from DataManager, opens the gun grid
 * and, at guide step 5, points the guide at the third button. OpenGrid tracks the shown grid in
 * currentGrid and currentGridGo, so each switch exits and hides the old grid first. OpenPetGrid
 * advances the guide past step 5.
 */
using UnityEngine;

public class CTabBag : CTab
{
    public UIScrollView scrollView;
    // grids of the three types
    public CBagGrid gunGrid;
    public CBagGrid attireGrid;
    public CBagGrid petGrid;

    public CBtnTabBag[] buttons;

    GameObject currentGridGo;
    CBagGrid currentGrid;

    // The scroll view  and its native position
    Transform scrollViewTrans;
    /// <summary>
    /// Local position the scroll view is snapped back to on every grid switch.
    /// </summary>
    Vector3 scrollViewPos = new Vector3(-347.24f, 0f, 0f);

    public override void Init()
    {
        base.Init();
        
        scrollViewTrans = scrollView.transform;

        // A count of zero or less turns the button black and disables its collider and UIButton.
        // Otherwise all of this is restored, since Init can run again after Reset.
        if (MarsSingelton<DataManager>.Instance.RoleHeadCount <= 0)
        {
            buttons[1].GetComponent<Collider>().enabled = false;
            buttons[1].GetComponent<UISprite>().color = Color.black;
            buttons[1].GetComponent<UIButton>().enabled = false;
            buttons[1].isDisable = true;
        }
        else
        {
            buttons[1].GetComponent<Collider>().enabled = true;
            buttons[1].GetComponent<UISprite>().color = Color.white;
            buttons[1].GetComponent<UIButton>().enabled = true;
            buttons[1].isDisable = false;
        }

        if (MarsSingelton<DataManager>.Instance.RolePetCount <= 0)
        {
            buttons[2].GetComponent<Collider>().enabled = false;
            buttons[2].GetComponent<UISprite>().color = Color.black;
            buttons[2].GetComponent<UIButton>().enabled = false;
            buttons[2].isDisable = true;
        }
        else
        {
            buttons[2].GetComponent<Collider>().enabled = true;
            buttons[2].GetComponent<UISprite>().color = Color.white;
            buttons[2].GetComponent<UIButton>().enabled = true;
            buttons[2].isDisable = false;
        }

        OpenGrid(gunGrid);

        Debug.Log("current guide step is " + GUIDEInfo.CurrentGuideStep);
        if (GUIDEInfo.CurrentGuideStep == 5)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(buttons[2].transform, GUIDEInfo.GUIDE_MESSAGE[5], buttons[2].transform.position + new Vector3(0,0.2f,0), true, false);
        }
    }

    void OpenGrid(CBagGrid grid)
    {
        // Opening the grid that is already shown does nothing, so its scroll position and contents
        // stay as they are.
        if (currentGrid == grid)
            return;

        scrollViewTrans.localPosition = scrollViewPos;
        scrollView.panel.clipOffset = new Vector2(0f, 0f);

        if (currentGrid != null)
        {
            currentGrid.Exit();
            currentGridGo.SetActive(false);
        }

        currentGridGo = grid.gameObject;
        currentGridGo.SetActive(true);
        currentGrid = grid;
        currentGrid.Init();
    }

    public void OpenGunGrid()
    {
        OpenGrid(gunGrid);
    }

    public void OpenAttireGrid()
    {
        OpenGrid(attireGrid);
    }

    public void OpenPetGrid()
    {
        OpenGrid(petGrid);

        // Only guide step 5 is ended here, by resetting the guide and moving on to step 6.
        if (GUIDEInfo.CurrentGuideStep == 5)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            GUIDEInfo.CurrentGuideStep++;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Exit()
    {
        base.Exit();

        if (currentGrid != null)
        {
            currentGrid.Exit();
        }

        if (currentGridGo != null)
        {
            currentGridGo.SetActive(false);
        }

        // Clearing both references lets the next Init's OpenGrid(gunGrid) get past the same-grid
        // check.
        currentGrid = null;
        currentGridGo = null;
    }
}
