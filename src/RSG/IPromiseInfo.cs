/*
 * Identifying information for a promise: a numeric Id and a Name.
 */
namespace RSG
{
    /// <summary>
    /// Identifying information of a promise.
    /// </summary>
    public interface IPromiseInfo
    {
        int Id { get; }
        string Name { get; }

    }
}
