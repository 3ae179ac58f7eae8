/*
 * Builds a confirm dialog from the YesNoContents prefab: it sets the title and message, adds Yes
 * on the left and No on the right, and shows the dialog. Each button closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoDialog : DialogContents
{
    [SerializeField]
    private Text _contentsText;

    public static YesNoDialog Create(string title, string message, System.Action positive = null, System.Action negative = null)
    {
        YesNoDialog yesnoDialog = DialogManager.Instance.CreateDialog<YesNoDialog>("Prefabs/Manager/Dialog/Contents/YesNoContents");

        yesnoDialog.Frame.SetTitleLabel(title);
        yesnoDialog.Frame.SetContentsAnchorType(DialogFrame.ContentsAnchorType.Constrained);

        // The message is skipped when the prefab leaves _contentsText unassigned.
        if (yesnoDialog._contentsText != null)
        {
            yesnoDialog._contentsText.text = message;
        }

        // Close is passed as the button's own callback, so it is registered first and runs before
        // positive.
        Button sendBtn = yesnoDialog.Frame.AddButton(DialogFrame.ButtonType.Yes, DialogFrame.ButtonPosition.Left, yesnoDialog.Close);
        if (positive != null)
        {
            sendBtn.onClick.AddListener(() =>
            {
                positive();
            });
        }

        Button cacelBtn = yesnoDialog.Frame.AddButton(DialogFrame.ButtonType.No, DialogFrame.ButtonPosition.Right, yesnoDialog.Close);
        if (negative != null)
        {
            cacelBtn.onClick.AddListener(() =>
            {
                negative();
            });
        }

        yesnoDialog.Show();
        return yesnoDialog;
    }
}
