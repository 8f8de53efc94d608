// Stand-in for the ZalsaTro cloud service's storage (not a rebuild of the service): pairings, access tokens, devices,
// documents and their recorded prints, kept in memory per subscription code and lost when the process stops.
using System.Security.Cryptography;
using ZalsaTro.Shared.ViewModels;

namespace ZalsaTro.StandIn;

public sealed record PendingPairing(string SubscriptionCode, string MacAddress, string? MachineName, string? IpAddress,
    string PairCode, DateTime ExpirationDateTime);

public sealed record ConfirmedPairing(string SubscriptionCode, string MacAddress, string? MachineName, string? IpAddress,
    string AccessToken);

public sealed record StoredDevice(string SubscriptionCode, DeviceConfigurationDataViewModel Device);

/// <summary>One fiscal-print-complete call as the agent sent it.</summary>
public sealed record RecordedPrint(int FiscalPrinterDeviceId, bool IsSuccess, bool IsVoid, DateTime? PrintDateTime,
    string? PrintNumber, string? Error, DateTime RecordedDateTime);

public sealed class StoredDocument(string subscriptionCode, DocumentDataViewModel document)
{
    public string SubscriptionCode { get; } = subscriptionCode;
    public DocumentDataViewModel Document { get; } = document;
    public List<RecordedPrint> Prints { get; } = [];
}

/// <summary>
/// All state of the stand-in behind one lock; every answer is computed from what was received before.
/// </summary>
public sealed class CloudState(IConfiguration configuration)
{
    /// <summary>
    /// How long a pair code stays valid; the agent asks for a new one when it runs out. Three minutes unless the stand-in
    /// is started with the PairCodeTtl setting (`--PairCodeTtl 00:00:20` or the environment variable).
    /// </summary>
    private readonly TimeSpan _pairCodeTtl = configuration.GetValue("PairCodeTtl", TimeSpan.FromMinutes(3));

    // No 0/O or 1/I, as an operator types the code; the length is even because the UI shows it in two halves.
    private const string PAIR_CODE_ALPHABET = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
    private const int PAIR_CODE_LENGTH = 8;

    private readonly Lock _lock = new();
    private readonly Dictionary<(string SubscriptionCode, string MacAddress), PendingPairing> _pendingPairings = [];
    private readonly Dictionary<(string SubscriptionCode, string MacAddress), ConfirmedPairing> _confirmedPairings = [];
    private readonly Dictionary<string, string> _subscriptionCodeByToken = new(StringComparer.Ordinal);
    private readonly Dictionary<int, StoredDevice> _devices = [];
    private readonly Dictionary<long, StoredDocument> _documents = [];
    private readonly Dictionary<string, string> _subscriptionCodeByConnectionId = new(StringComparer.Ordinal);
    private long _lastDocumentId;

    /// <summary>
    /// The token once the operator has confirmed this machine's code, otherwise the pending unexpired code or a new one.
    /// </summary>
    public RequestDevicePairResultViewModel RequestPair(RequestDevicePairParamsViewModel requestParams)
    {
        var key = (requestParams.SubscriptionCode, requestParams.MacAddress ?? string.Empty);
        var now = DateTime.UtcNow;
        lock (_lock)
        {
            if (_confirmedPairings.TryGetValue(key, out var confirmed))
            {
                return new RequestDevicePairResultViewModel { AccessToken = confirmed.AccessToken };
            }

            if (!_pendingPairings.TryGetValue(key, out var pending) || pending.ExpirationDateTime <= now)
            {
                string pairCode;
                do
                {
                    pairCode = RandomNumberGenerator.GetString(PAIR_CODE_ALPHABET, PAIR_CODE_LENGTH);
                } while (_pendingPairings.Values.Any(other => other.PairCode == pairCode));

                pending = new PendingPairing(key.Item1, key.Item2, requestParams.MachineName,
                    requestParams.IpAddress, pairCode, now + _pairCodeTtl);
                _pendingPairings[key] = pending;
            }

            return new RequestDevicePairResultViewModel
            {
                PairCode = pending.PairCode,
                PairCodeExpirationDateTime = pending.ExpirationDateTime
            };
        }
    }

    /// <summary>What the operator does in ZalsaTro: a valid unexpired code gets a new random access token.</summary>
    public ConfirmedPairing? ConfirmPairCode(string pairCode)
    {
        var now = DateTime.UtcNow;
        lock (_lock)
        {
            var pending = _pendingPairings.Values.FirstOrDefault(pairing =>
                string.Equals(pairing.PairCode, pairCode.Trim(), StringComparison.OrdinalIgnoreCase));
            if (pending == null || pending.ExpirationDateTime <= now)
            {
                return null;
            }

            var key = (pending.SubscriptionCode, pending.MacAddress);
            _pendingPairings.Remove(key);
            var confirmed = new ConfirmedPairing(pending.SubscriptionCode, pending.MacAddress, pending.MachineName,
                pending.IpAddress, Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(32)));
            _confirmedPairings[key] = confirmed;
            _subscriptionCodeByToken[confirmed.AccessToken] = confirmed.SubscriptionCode;
            return confirmed;
        }
    }

    public string? GetSubscriptionCode(string? accessToken)
    {
        if (string.IsNullOrEmpty(accessToken))
        {
            return null;
        }

        lock (_lock)
        {
            return _subscriptionCodeByToken.GetValueOrDefault(accessToken);
        }
    }

    public DeviceConfigurationDataViewModel[] GetDevices(string subscriptionCode, int? deviceId)
    {
        lock (_lock)
        {
            return _devices.Values
                .Where(stored => stored.SubscriptionCode == subscriptionCode
                    && (deviceId == null || stored.Device.DeviceId == deviceId))
                .Select(stored => stored.Device)
                .OrderBy(device => device.DeviceId)
                .ToArray();
        }
    }

    /// <summary>Stores the device and returns the subscriptions whose agents must hear of the change.</summary>
    public string[] PutDevice(string subscriptionCode, DeviceConfigurationDataViewModel device)
    {
        lock (_lock)
        {
            // A device moved to another subscription disappears from the old one as well.
            var previous = _devices.GetValueOrDefault(device.DeviceId);
            _devices[device.DeviceId] = new StoredDevice(subscriptionCode, device);
            return previous == null || previous.SubscriptionCode == subscriptionCode
                ? [subscriptionCode]
                : [subscriptionCode, previous.SubscriptionCode];
        }
    }

    public StoredDevice? DeleteDevice(int deviceId)
    {
        lock (_lock)
        {
            return _devices.Remove(deviceId, out var removed) ? removed : null;
        }
    }

    /// <summary>Stores a new document; false when its id is already taken.</summary>
    public bool AddDocument(string subscriptionCode, DocumentDataViewModel document, long? documentId)
    {
        lock (_lock)
        {
            document.DocumentId = documentId ?? _lastDocumentId + 1;
            if (_documents.ContainsKey(document.DocumentId))
            {
                return false;
            }

            _lastDocumentId = Math.Max(_lastDocumentId, document.DocumentId);
            if (string.IsNullOrEmpty(document.Number))
            {
                document.Number = document.DocumentId.ToString();
            }

            _documents[document.DocumentId] = new StoredDocument(subscriptionCode, document);
            return true;
        }
    }

    public StoredDocument? GetDocument(long documentId, string? subscriptionCode = null)
    {
        lock (_lock)
        {
            return _documents.TryGetValue(documentId, out var stored)
                && (subscriptionCode == null || stored.SubscriptionCode == subscriptionCode)
                    ? stored
                    : null;
        }
    }

    /// <summary>A copy of the document as fiscal-print-begin sends it: with the successful prints so far.</summary>
    public DocumentDataViewModel? BeginFiscalPrint(long documentId, string subscriptionCode)
    {
        lock (_lock)
        {
            var stored = GetDocument(documentId, subscriptionCode);
            if (stored == null)
            {
                return null;
            }

            stored.Document.FiscalPrints = stored.Prints.Where(print => print.IsSuccess)
                .Select(print => new DocumentFiscalPrintDataViewModel
                {
                    PrintDateTime = print.PrintDateTime ?? print.RecordedDateTime,
                    PrintNumber = print.PrintNumber!,
                    IsVoid = print.IsVoid
                }).ToArray();
            return stored.Document;
        }
    }

    /// <summary>Records the outcome; on a voided document a successful print is the void.</summary>
    public bool CompleteFiscalPrint(DocumentFiscalPrintCompleteParamsViewModel completeParams, string subscriptionCode)
    {
        lock (_lock)
        {
            var stored = GetDocument(completeParams.DocumentId, subscriptionCode);
            if (stored == null)
            {
                return false;
            }

            stored.Prints.Add(new RecordedPrint(completeParams.FiscalPrinterDeviceId, completeParams.IsSuccess,
                completeParams.IsSuccess && stored.Document.VoidanceDateTime != null, completeParams.PrintDateTime,
                completeParams.PrintNumber, completeParams.Error, DateTime.UtcNow));
            return true;
        }
    }

    public RecordedPrint[] GetPrints(StoredDocument stored)
    {
        lock (_lock)
        {
            return stored.Prints.ToArray();
        }
    }

    /// <summary>Sets the voidance date once; a later print request on the document then asks for a void.</summary>
    public void VoidDocument(StoredDocument stored)
    {
        lock (_lock)
        {
            stored.Document.VoidanceDateTime ??= DateTime.UtcNow;
        }
    }

    public void AddConnection(string connectionId, string subscriptionCode)
    {
        lock (_lock)
        {
            _subscriptionCodeByConnectionId[connectionId] = subscriptionCode;
        }
    }

    public void RemoveConnection(string connectionId)
    {
        lock (_lock)
        {
            _subscriptionCodeByConnectionId.Remove(connectionId);
        }
    }

    public int CountConnections(string subscriptionCode)
    {
        lock (_lock)
        {
            return _subscriptionCodeByConnectionId.Values.Count(code => code == subscriptionCode);
        }
    }
}
