/*
 * A single menu row: Init routes a button press to a callback that receives this row's GameObject,
 * and SetLabel sets the title and shows the count badge only for counts above zero.
 */
using UnityEngine;

public class FriendComponent : MonoBehaviour {

    public delegate void FriendComponentDelegate(GameObject _obj);
    FriendComponentDelegate clickDelegate;

    UiButtonPressed uiBtnPressed;
    public UiLabelTextId titleText;
    public GameObject countObj;
    public UiLabelTextId plusText;

    public void Init(FriendComponentDelegate click_Delegate)
    {
        clickDelegate = click_Delegate;
        uiBtnPressed = GetComponent<UiButtonPressed>();
        uiBtnPressed.clickAction = ButtonClick;
    }

    void ButtonClick()
    {
        // Clicks before Init, or with a null callback, are ignored.
        if (clickDelegate != null) {
            clickDelegate(this.gameObject);
        }
    }

    public void SetLabel(int _textId, int _count = 0)
    {
        titleText.SetTextId(_textId);
        if (_count > 0)
        {
            countObj.SetActive(true);
            plusText.LabelReplaceP1ReWrite(_count);
        }
        else
        {
            countObj.SetActive(false);
        }   

    }

	void Start () {
	}
	
	void Update () {
	}
}
