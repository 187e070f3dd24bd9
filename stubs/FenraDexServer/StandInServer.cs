// Stand-in for the FenraDex server, written from the device client's calls. It keeps everything
// in memory and serves the device API, plus the cafe console's and the player's web app's actions
// that the client waits for, as plain HTTP endpoints.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using Cafe.F1.Infrastructure.Remote;
using FenraDex.F1.Generated;

namespace FenraDex.StandIn;

public static class StandInServer
{
    private static readonly TimeSpan PairingLifetime = TimeSpan.FromMinutes(5);

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(options =>
            options.SerializerOptions.Converters.Add(new JsonStringEnumConverter()));
        var app = builder.Build();
        var state = new ServerState();

        // Cafe console: a single-use enrollment token for a machine label.
        app.MapPost("/console/enrollment-tokens", (TokenRequest request) =>
        {
            if (string.IsNullOrWhiteSpace(request.MachineLabel))
            {
                return Error(400, "machine_label_required");
            }

            var token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
            lock (state)
            {
                state.Tokens[token] = request.MachineLabel.Trim();
            }

            Console.WriteLine($"token issued for {request.MachineLabel.Trim()}: {token}");
            return Results.Ok(new { token, machineLabel = request.MachineLabel.Trim() });
        });

        app.MapPost("/api/device/enrollment", (EnrollmentRequest request) =>
        {
            lock (state)
            {
                if (request.Token is null || !state.Tokens.Remove(request.Token, out var label))
                {
                    return Error(400, "enrollment_token_invalid");
                }

                if (!state.MachineIdsByLabel.TryGetValue(label, out var machineId))
                {
                    machineId = Guid.NewGuid();
                    state.MachineIdsByLabel[label] = machineId;
                    state.Machines[machineId] = new Machine(label);
                }

                var device = new Device(Guid.NewGuid(), machineId, Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
                state.Devices[device.Credential] = device;
                Console.WriteLine($"enrolled {label}: machine {machineId:D}, device {device.DeviceId:D}");
                return Results.Ok(new { device.DeviceId, machineId, machineLabel = label, device.Credential });
            }
        });

        app.MapPost("/api/device/heartbeat", (HttpContext context) => Authorized(context, state, device =>
        {
            var session = state.Machines[device.MachineId].Session;
            return Results.Ok(new HeartbeatResponseDto(session));
        }));

        app.MapPost("/api/device/pairing-challenges", (HttpContext context) => Authorized(context, state, device =>
        {
            var machine = state.Machines[device.MachineId];
            var code = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
            var expiresAt = DateTimeOffset.UtcNow + PairingLifetime;
            state.PairingCodes[code] = (device.MachineId, expiresAt);
            var request = context.Request;
            return Results.Ok(new PairingChallenge
            {
                Code = code,
                PairingUrl = new Uri($"{request.Scheme}://{request.Host}/pair/{code}"),
                ExpiresAt = expiresAt,
                MachineLabel = machine.Label,
                CafeName = "FenraDex stand-in cafe"
            });
        }));

        // Player's web app: what scanning the QR code does, for a player's name.
        app.MapPost("/pair/{code}", (string code, RedeemRequest request) =>
        {
            lock (state)
            {
                if (!state.PairingCodes.TryGetValue(code, out var pairing) || pairing.ExpiresAt < DateTimeOffset.UtcNow)
                {
                    return Error(404, "pairing_code_invalid");
                }

                if (string.IsNullOrWhiteSpace(request.PlayerName))
                {
                    return Error(400, "player_name_required");
                }

                state.PairingCodes.Remove(code);

                var machine = state.Machines[pairing.MachineId];
                machine.Session = new PlaySessionDto(Guid.NewGuid(), request.PlayerName.Trim(), null);
                Console.WriteLine($"paired {machine.Session.PlayerName} on {machine.Label}: play session {machine.Session.Id:D}");
                return Results.Ok(new { playSessionId = machine.Session.Id, machineLabel = machine.Label });
            }
        });

        // Player's web app or cafe console: ask the machine to log its player out.
        app.MapPost("/console/machines/{machineId:guid}/logout", (Guid machineId) =>
        {
            lock (state)
            {
                if (!state.Machines.TryGetValue(machineId, out var machine) || machine.Session is null)
                {
                    return Error(404, "no_play_session");
                }

                machine.Session = machine.Session with { LogoutRequestedAt = DateTimeOffset.UtcNow };
                Console.WriteLine($"logout requested for {machine.Session.PlayerName} on {machine.Label}");
                return Results.NoContent();
            }
        });

        app.MapPost("/api/device/logout-acknowledgement", (HttpContext context) => Authorized(context, state, device =>
        {
            var machine = state.Machines[device.MachineId];
            if (machine.Session is { } ended)
            {
                Console.WriteLine($"logged out {ended.PlayerName} on {machine.Label}");
            }

            machine.Session = null;
            return Results.NoContent();
        }));

        app.MapPost("/console/devices/{deviceId:guid}/revoke", (Guid deviceId) =>
        {
            lock (state)
            {
                var device = state.Devices.Values.FirstOrDefault(candidate => candidate.DeviceId == deviceId);
                if (device is null)
                {
                    return Error(404, "device_not_found");
                }

                device.Revoked = true;
                Console.WriteLine($"revoked device {deviceId:D}");
                return Results.NoContent();
            }
        });

        app.MapPost("/api/device/captures", (HttpContext context, CaptureRequest request) => Authorized(context, state, device =>
        {
            if (state.Captures.TryGetValue(request.CaptureId, out var existing))
            {
                return existing.MachineId == device.MachineId
                    ? Results.Ok(new CaptureResponseDto(request.CaptureId, existing.State))
                    : Error(409, "capture_id_conflict");
            }

            state.Captures[request.CaptureId] = new Capture(device.MachineId);
            Console.WriteLine($"capture registered {request.CaptureId:D} (F1 session {request.F1SessionUid}, format {request.PacketFormat})");
            return Results.Ok(new CaptureResponseDto(request.CaptureId, Response264State.OPEN));
        }));

        app.MapPut("/api/device/captures/{captureId:guid}/chunks/{chunkId:guid}", async (HttpContext context, Guid captureId, Guid chunkId) =>
        {
            var form = await context.Request.ReadFormAsync();
            var metadata = System.Text.Json.JsonSerializer.Deserialize<AuthorizeChunkRequest>(
                form["metadata"].ToString(),
                new System.Text.Json.JsonSerializerOptions(System.Text.Json.JsonSerializerDefaults.Web));
            using var payloadStream = new MemoryStream();
            if (form.Files.GetFile("payload") is { } file)
            {
                await file.CopyToAsync(payloadStream);
            }

            var payload = payloadStream.ToArray();
            return Authorized(context, state, device =>
            {
                if (!state.Captures.TryGetValue(captureId, out var capture) || capture.MachineId != device.MachineId)
                {
                    return Error(404, "capture_not_found");
                }

                if (metadata is null || metadata.ChunkId != chunkId)
                {
                    return Error(400, "chunk_metadata_invalid");
                }

                if (Convert.ToHexStringLower(SHA256.HashData(payload)) != metadata.Sha256)
                {
                    return Error(422, "chunk_hash_mismatch");
                }

                if (payload.Length != metadata.CompressedBytes || UncompressedLength(payload) != metadata.UncompressedBytes)
                {
                    return Error(422, "chunk_size_mismatch");
                }

                capture.Chunks.Add(chunkId);
                capture.State = Response264State.UPLOADING;
                Console.WriteLine($"chunk verified {chunkId:D} #{metadata.Sequence} of capture {captureId:D}: {payload.Length} bytes gzip, {metadata.UncompressedBytes} bytes of JSON lines");
                return Results.NoContent();
            });
        });

        app.MapPost("/api/device/captures/{captureId:guid}/completion", (HttpContext context, Guid captureId, CompletionRequest request) =>
            Authorized(context, state, device =>
            {
                if (!state.Captures.TryGetValue(captureId, out var capture) || capture.MachineId != device.MachineId)
                {
                    return Error(404, "capture_not_found");
                }

                var expected = request.ExpectedChunkIds ?? [];
                if (expected.Count == 0 || !expected.All(capture.Chunks.Contains))
                {
                    return Error(409, "chunks_missing");
                }

                capture.State = Response264State.COMPLETE;
                Console.WriteLine($"capture completed {captureId:D} with {expected.Count} chunks ({request.TerminalSignal})");
                return Results.Ok(new CaptureResponseDto(captureId, capture.State));
            }));

        return app;
    }

    /// <summary>
    /// Runs the action for the device whose bearer credential the request carries, under the
    /// state lock; an unknown or revoked credential gets 401.
    /// </summary>
    private static IResult Authorized(HttpContext context, ServerState state, Func<Device, IResult> action)
    {
        var header = context.Request.Headers.Authorization.ToString();
        var credential = header.StartsWith("Bearer ", StringComparison.Ordinal) ? header["Bearer ".Length..] : null;
        lock (state)
        {
            if (credential is null || !state.Devices.TryGetValue(credential, out var device))
            {
                return Error(401, "credential_unknown");
            }

            return device.Revoked ? Error(401, "device_revoked") : action(device);
        }
    }

    private static IResult Error(int statusCode, string code) =>
        Results.Json(new { error = code }, statusCode: statusCode);

    private static long UncompressedLength(byte[] payload)
    {
        try
        {
            using var gzip = new GZipStream(new MemoryStream(payload), CompressionMode.Decompress);
            using var counter = new MemoryStream();
            gzip.CopyTo(counter);
            return counter.Length;
        }
        catch (InvalidDataException)
        {
            return -1;
        }
    }

    private sealed record TokenRequest(string? MachineLabel);

    private sealed record EnrollmentRequest(string? Token);

    private sealed record RedeemRequest(string? PlayerName);

    private sealed record CaptureRequest(Guid CaptureId, Guid PlaySessionId, string? F1SessionUid, int PacketFormat, DateTimeOffset StartedAt);

    private sealed record CompletionRequest(DateTimeOffset EndedAt, string? TerminalSignal, IReadOnlyList<Guid>? ExpectedChunkIds);

    private sealed class ServerState
    {
        public Dictionary<string, string> Tokens { get; } = [];
        public Dictionary<string, Guid> MachineIdsByLabel { get; } = [];
        public Dictionary<Guid, Machine> Machines { get; } = [];
        public Dictionary<string, Device> Devices { get; } = [];
        public Dictionary<string, (Guid MachineId, DateTimeOffset ExpiresAt)> PairingCodes { get; } = [];
        public Dictionary<Guid, Capture> Captures { get; } = [];
    }

    private sealed class Machine(string label)
    {
        public string Label { get; } = label;
        public PlaySessionDto? Session { get; set; }
    }

    private sealed class Device(Guid deviceId, Guid machineId, string credential)
    {
        public Guid DeviceId { get; } = deviceId;
        public Guid MachineId { get; } = machineId;
        public string Credential { get; } = credential;
        public bool Revoked { get; set; }
    }

    private sealed class Capture(Guid machineId)
    {
        public Guid MachineId { get; } = machineId;
        public HashSet<Guid> Chunks { get; } = [];
        public Response264State State { get; set; } = Response264State.OPEN;
    }
}
