/*
 * Supplies a Polly PolicyBuilder from which a retry policy can be built.
 */
namespace Telvevan.Database.Abstractions;

using Microsoft.EntityFrameworkCore;
using Polly;

public interface IRetryPolicyHandler
{
    PolicyBuilder GetBuilder();
}
