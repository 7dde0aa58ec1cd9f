/// <summary>A dialog whose opener reads how it was left (also named IDialogWindow, IDialogOutcomeWindow, IDialogResultWindow).</summary>
internal interface _g2848
{
}
