/*
 * Gives a model a settable Id of any type; the Id may be null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Models;

public interface IIdentificable<TIdentifier> {

	TIdentifier? Id { get; set; }

} //interface IIdentificable<TIdentifier>
