namespace LanlaRel.IM
{
    /// <summary>
    /// Digest friend status
    /// </summary>
    public enum FriendStatus
    {
        /// <summary>
        /// Not online status
        /// </summary>
        Offline = 1,
        /// <summary>
        /// Online status
        /// </summary>
        Online = 2,
        /// <summary>
        /// Idle status
        /// </summary>
        Idle = 3
    }
}
