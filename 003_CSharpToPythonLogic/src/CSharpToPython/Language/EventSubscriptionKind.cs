/// <summary>
/// Whether an event subscription statement adds (<c>+=</c>) or removes (<c>-=</c>) a handler.
/// </summary>
public enum EventSubscriptionKind
{
    Add,
    Remove,
    AddHandlerStatement = Add,
    RemoveHandlerStatement = Remove
}
