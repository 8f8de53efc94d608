/*
 * A subscription feature that also holds an int OldValue.
 */
namespace Telvevan.MVVM.Models
{
    public class SubscriptionFeatureChangeData : SubscriptionFeature
    {
        public int OldValue { get; set; }
    }
}
