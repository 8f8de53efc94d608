/*
 * Wraps the reference-type entity being edited, which is init-only and stays null when absent from
 * the message.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EditEntityRequestGrpc<TEntity>
    where TEntity : class
{
    #region Properties

    [ProtoMember(1)]
    public TEntity Entity { get; init; } = null!;

    #endregion Properties
}
