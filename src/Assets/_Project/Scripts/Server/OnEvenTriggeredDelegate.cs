namespace AlsaRa.Server
{
    /// <summary>
    /// whoRaisedTheEvent is the object whose RaiseEvent ran. eventArgs may be null, because Start
    /// raises events without args.
    /// </summary>
    public delegate void OnEvenTriggeredDelegate(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs);
}
