/*
 * Popup that collects one line of text and sends it to ServerController as a new username or a
 * redeem code, depending on the type given to Init.
 */
using UnityEngine;
using TMPro;

public class InsertTextPopupController : MonoBehaviour
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI msgText;

    public InsertTextPopupType type;
    public TMP_InputField inputField;

    /// <summary>
    /// Enum values without a case keep the previous labels.
    /// </summary>
    public void Init(InsertTextPopupType type)
    {
        this.type = type;
        switch (type)
        {
            case InsertTextPopupType.CHANGE_USERNAME:
                titleText.text = "Change Username";
                msgText.text = "Insert your new username";
                break;
            case InsertTextPopupType.REDEEM_CODE:
                titleText.text = "Redeem Code";
                msgText.text = "Insert your code to get rewards";
                break;
        }
    }

    /// <summary>
    /// Clears the field before hiding, so the next opening starts empty.
    /// </summary>
    public void Cancel()
    {
        inputField.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void ClearInputField()
    {
        inputField.text = string.Empty;
    }

    public void OK()
    {
        // Empty input is ignored. A sent request neither clears nor closes the popup.
        if (inputField.text == string.Empty)
            return;

        Debug.Log("Entra al codigo");
        switch (type)
        {
            case InsertTextPopupType.CHANGE_USERNAME:
                ServerController.instance.ChangeUsername(inputField.text);
                break;
            case InsertTextPopupType.REDEEM_CODE:
                ServerController.instance.RedeemCode(inputField.text);
                break;
        }
    }
}
