namespace FenraDex.F1.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface ICafesClient
    {
        System.Threading.Tasks.Task<Response27> BySlugAsync(string cafeSlug);
        System.Threading.Tasks.Task<Response27> BySlugAsync(string cafeSlug, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response28> OperatingHoursGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response28> OperatingHoursGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response29> OperatingHoursPutAsync(System.Guid cafeId, Body2 body);
        System.Threading.Tasks.Task<Response29> OperatingHoursPutAsync(System.Guid cafeId, Body2 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response30> BookingRulesGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response30> BookingRulesGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response31> BookingRulesPutAsync(System.Guid cafeId, Body3 body);
        System.Threading.Tasks.Task<Response31> BookingRulesPutAsync(System.Guid cafeId, Body3 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response32> CancellationReasonsGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response32> CancellationReasonsGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response33> CancellationReasonsPutAsync(System.Guid cafeId, Body4 body);
        System.Threading.Tasks.Task<Response33> CancellationReasonsPutAsync(System.Guid cafeId, Body4 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response34> PaymentModesGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response34> PaymentModesGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response35> PaymentModesPutAsync(System.Guid cafeId, Body5 body);
        System.Threading.Tasks.Task<Response35> PaymentModesPutAsync(System.Guid cafeId, Body5 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response36> MachinesGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response36> MachinesGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response37> MachinesPostAsync(System.Guid cafeId, Body6 body);
        System.Threading.Tasks.Task<Response37> MachinesPostAsync(System.Guid cafeId, Body6 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response38> MachinesGetAsync(System.Guid cafeId, System.Guid machineId);
        System.Threading.Tasks.Task<Response38> MachinesGetAsync(System.Guid cafeId, System.Guid machineId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response39> MachinesPatchAsync(System.Guid cafeId, System.Guid machineId, Body7 body);
        System.Threading.Tasks.Task<Response39> MachinesPatchAsync(System.Guid cafeId, System.Guid machineId, Body7 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response40> PricingPlansGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response40> PricingPlansGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response41> PricingPlansPostAsync(System.Guid cafeId, Body8 body);
        System.Threading.Tasks.Task<Response41> PricingPlansPostAsync(System.Guid cafeId, Body8 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response42> PricingPlansPutAsync(System.Guid cafeId, System.Guid planId, Body9 body);
        System.Threading.Tasks.Task<Response42> PricingPlansPutAsync(System.Guid cafeId, System.Guid planId, Body9 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response43> PricingPlansGetAsync(System.Guid cafeId, System.Guid planId);
        System.Threading.Tasks.Task<Response43> PricingPlansGetAsync(System.Guid cafeId, System.Guid planId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response44> AvailabilityAsync(System.Guid cafeId, System.DateTimeOffset date);
        System.Threading.Tasks.Task<Response44> AvailabilityAsync(System.Guid cafeId, System.DateTimeOffset date, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Anonymous>> BookingsGetAsync(System.Guid cafeId, System.Nullable<System.DateTimeOffset> date, System.Nullable<System.DateTimeOffset> startAt, System.Nullable<System.DateTimeOffset> endAt, System.Nullable<Type> type, System.Nullable<ItemStatus> itemStatus, System.Nullable<System.Guid> machineId, string code, System.Nullable<System.DateTimeOffset> codeIssueDate, System.Nullable<PaymentMode2> paymentMode, System.Nullable<CollectionState2> collectionState);
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Anonymous>> BookingsGetAsync(System.Guid cafeId, System.Nullable<System.DateTimeOffset> date, System.Nullable<System.DateTimeOffset> startAt, System.Nullable<System.DateTimeOffset> endAt, System.Nullable<Type> type, System.Nullable<ItemStatus> itemStatus, System.Nullable<System.Guid> machineId, string code, System.Nullable<System.DateTimeOffset> codeIssueDate, System.Nullable<PaymentMode2> paymentMode, System.Nullable<CollectionState2> collectionState, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response45> BookingsPostAsync(System.Guid cafeId, string idempotency_key, Body14 body);
        System.Threading.Tasks.Task<Response45> BookingsPostAsync(System.Guid cafeId, string idempotency_key, Body14 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response46> BookingsGetAsync(System.Guid cafeId, System.Guid bookingId);
        System.Threading.Tasks.Task<Response46> BookingsGetAsync(System.Guid cafeId, System.Guid bookingId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response47> DashboardAsync(System.Guid cafeId, System.Nullable<System.DateTimeOffset> date);
        System.Threading.Tasks.Task<Response47> DashboardAsync(System.Guid cafeId, System.Nullable<System.DateTimeOffset> date, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response48> MembersGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response48> MembersGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response49> MembersPostAsync(System.Guid cafeId, Body21 body);
        System.Threading.Tasks.Task<Response49> MembersPostAsync(System.Guid cafeId, Body21 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task MembersDeleteAsync(System.Guid cafeId, System.Guid userId);
        System.Threading.Tasks.Task MembersDeleteAsync(System.Guid cafeId, System.Guid userId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task MembersPatchAsync(System.Guid cafeId, System.Guid userId, Body22 body);
        System.Threading.Tasks.Task MembersPatchAsync(System.Guid cafeId, System.Guid userId, Body22 body, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface ICapturesClient
    {
        System.Threading.Tasks.Task<Response263> ChunksAsync(System.Guid captureId, Body26 body);
        System.Threading.Tasks.Task<Response263> ChunksAsync(System.Guid captureId, Body26 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response264> CompleteAsync(System.Guid captureId, Body28 body);
        System.Threading.Tasks.Task<Response264> CompleteAsync(System.Guid captureId, Body28 body, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IChunksClient
    {
        System.Threading.Tasks.Task ConfirmAsync(System.Guid captureId, System.Guid chunkId, Body27 body);
        System.Threading.Tasks.Task ConfirmAsync(System.Guid captureId, System.Guid chunkId, Body27 body, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IDeviceClient
    {
        System.Threading.Tasks.Task<Response230> HeartbeatAsync(Body24 body);
        System.Threading.Tasks.Task<Response230> HeartbeatAsync(Body24 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response231> PairingChallengesAsync();
        System.Threading.Tasks.Task<Response231> PairingChallengesAsync(System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response232> EnrollmentAsync(System.Guid cafeId, System.Guid machineId);
        System.Threading.Tasks.Task<Response232> EnrollmentAsync(System.Guid cafeId, System.Guid machineId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task LogoutAsync(System.Guid cafeId, System.Guid machineId);
        System.Threading.Tasks.Task LogoutAsync(System.Guid cafeId, System.Guid machineId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response233> CapturesAsync(Body25 body);
        System.Threading.Tasks.Task<Response233> CapturesAsync(Body25 body, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IHealthClient
    {
        System.Threading.Tasks.Task<Response> LiveAsync();
        System.Threading.Tasks.Task<Response> LiveAsync(System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response2> ReadyAsync();
        System.Threading.Tasks.Task<Response2> ReadyAsync(System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IItemsClient
    {
        System.Threading.Tasks.Task<Response205> PreviewAsync(System.Guid cafeId, System.Guid bookingId, System.Guid itemId, Body16 body);
        System.Threading.Tasks.Task<Response205> PreviewAsync(System.Guid cafeId, System.Guid bookingId, System.Guid itemId, Body16 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response206> CancelAsync(System.Guid cafeId, System.Guid bookingId, System.Guid itemId, Body18 body);
        System.Threading.Tasks.Task<Response206> CancelAsync(System.Guid cafeId, System.Guid bookingId, System.Guid itemId, Body18 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response207> StatusAsync(System.Guid cafeId, System.Guid bookingId, System.Guid itemId, Body19 body);
        System.Threading.Tasks.Task<Response207> StatusAsync(System.Guid cafeId, System.Guid bookingId, System.Guid itemId, Body19 body, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IMachinesClient
    {
        System.Threading.Tasks.Task<Response148> ModesGetAsync(System.Guid cafeId, System.Guid machineId);
        System.Threading.Tasks.Task<Response148> ModesGetAsync(System.Guid cafeId, System.Guid machineId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response149> ModesPostAsync(System.Guid cafeId, System.Guid machineId, Body10 body);
        System.Threading.Tasks.Task<Response149> ModesPostAsync(System.Guid cafeId, System.Guid machineId, Body10 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response150> ModesPutAsync(System.Guid cafeId, System.Guid machineId, System.Guid modeId, Body11 body);
        System.Threading.Tasks.Task<Response150> ModesPutAsync(System.Guid cafeId, System.Guid machineId, System.Guid modeId, Body11 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response151> QuoteAsync(System.Guid cafeId, System.Guid machineId, Body12 body);
        System.Threading.Tasks.Task<Response151> QuoteAsync(System.Guid cafeId, System.Guid machineId, Body12 body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response152> DeviceGetAsync(System.Guid cafeId, System.Guid machineId);
        System.Threading.Tasks.Task<Response152> DeviceGetAsync(System.Guid cafeId, System.Guid machineId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task DeviceDeleteAsync(System.Guid cafeId, System.Guid machineId);
        System.Threading.Tasks.Task DeviceDeleteAsync(System.Guid cafeId, System.Guid machineId, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IMeClient
    {
        System.Threading.Tasks.Task<Response253> PlaySessionAsync();
        System.Threading.Tasks.Task<Response253> PlaySessionAsync(System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response254> RacesGetAsync(string cursor, System.Nullable<int> limit);
        System.Threading.Tasks.Task<Response254> RacesGetAsync(string cursor, System.Nullable<int> limit, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response255> RacesGetAsync(System.Guid raceId);
        System.Threading.Tasks.Task<Response255> RacesGetAsync(System.Guid raceId, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IV1Client
    {
        System.Threading.Tasks.Task<Response4> MeAsync();
        System.Threading.Tasks.Task<Response4> MeAsync(System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response5> CitiesAsync();
        System.Threading.Tasks.Task<Response5> CitiesAsync(System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response6> CafesGetAsync(string city);
        System.Threading.Tasks.Task<Response6> CafesGetAsync(string city, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response7> BookingsGetAsync();
        System.Threading.Tasks.Task<Response7> BookingsGetAsync(System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response8> BookingsGetAsync(System.Guid bookingId);
        System.Threading.Tasks.Task<Response8> BookingsGetAsync(System.Guid bookingId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response9> CafesGetAsync(System.Guid cafeId);
        System.Threading.Tasks.Task<Response9> CafesGetAsync(System.Guid cafeId, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response10> CafesPatchAsync(System.Guid cafeId, Body body);
        System.Threading.Tasks.Task<Response10> CafesPatchAsync(System.Guid cafeId, Body body, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task<Response11> PairingChallengesAsync(string code);
        System.Threading.Tasks.Task<Response11> PairingChallengesAsync(string code, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ItemStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items10Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items11Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items12Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items13Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items14Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items15Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Items16Status
    {
        [System.Runtime.Serialization.EnumMember(Value = "PENDING_PAYMENT")]
        PENDING_PAYMENT = 0,

        [System.Runtime.Serialization.EnumMember(Value = "CONFIRMED")]
        CONFIRMED = 1,

        [System.Runtime.Serialization.EnumMember(Value = "COMPLETED")]
        COMPLETED = 2,

        [System.Runtime.Serialization.EnumMember(Value = "CANCELLED")]
        CANCELLED = 3,

        [System.Runtime.Serialization.EnumMember(Value = "NO_SHOW")]
        NO_SHOW = 4,

        [System.Runtime.Serialization.EnumMember(Value = "EXPIRED")]
        EXPIRED = 5,
    }
}
