namespace Facebook.Unity
{
    /// <summary>
    ///  Result of a group create operation.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the id of the created group.
        /// </summary>
        /// <value>The group id.</value>
        string GroupId { get; }
    }
}
