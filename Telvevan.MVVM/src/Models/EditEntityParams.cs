/*
 * Carries an entity to edit together with the request's context parameters, both set once at
 * initialization.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Models
{
    public class EditEntityParams<TEntity> where TEntity : class
    {
        public ContextParams ContextParams { get; init; }
        public TEntity Entity { get; init; }
    }
}
