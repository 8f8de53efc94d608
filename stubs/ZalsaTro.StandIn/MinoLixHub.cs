// Stand-in for the ZalsaTro cloud service's MinoLix hub (not a rebuild of the service): agents connect with the access
// token issued at pairing and are grouped by subscription; the control endpoints push to a subscription's group.
using Microsoft.AspNetCore.SignalR;
using ZalsaTro.Shared.SignalR;

namespace ZalsaTro.StandIn;

public sealed class MinoLixHub(CloudState state) : Hub<IMinoLixDeviceClient>
{
    /// <summary>Key of HttpContext.Items where the token check in Program.cs leaves the caller's subscription.</summary>
    public const string SUBSCRIPTION_CODE_ITEM = "ZalsaTro.StandIn.SubscriptionCode";

    public override async Task OnConnectedAsync()
    {
        var subscriptionCode = (string)Context.GetHttpContext()!.Items[SUBSCRIPTION_CODE_ITEM]!;
        state.AddConnection(Context.ConnectionId, subscriptionCode);
        await Groups.AddToGroupAsync(Context.ConnectionId, subscriptionCode);
        await base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        state.RemoveConnection(Context.ConnectionId);
        return base.OnDisconnectedAsync(exception);
    }
}
