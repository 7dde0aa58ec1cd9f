/// <summary>A marker interface with no members that dialog windows declare (also named IDialogOutcomeWindow, IDialogResultWindow).</summary>
internal interface IDialogWindow
{
}
