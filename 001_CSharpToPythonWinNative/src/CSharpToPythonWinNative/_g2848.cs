/// <summary>A marker interface with no members that dialog windows declare (also named IDialogWindow, IDialogOutcomeWindow, IDialogResultWindow).</summary>
internal interface _g2848
{
}
