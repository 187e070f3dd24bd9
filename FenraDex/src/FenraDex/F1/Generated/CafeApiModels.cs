using System.Text.Json.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace FenraDex.F1.Generated
{
    /// <summary>
    /// Booking line returned in list/search responses.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BookingItemSummary
    {
        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }

        [JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }

        [JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }

        [JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }

        [JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }

        /// <summary>
        /// Aggregate total for this line with traceability for the shown fractions.
        /// </summary>
        [JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total2 Total { get; set; } = new Total2();

        /// <summary>
        /// Line start in IANA zone from GET /cafe/profile.
        /// </summary>
        [JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }

        /// <summary>
        /// Line end exclusive.
        /// </summary>
        [JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }

        [JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingItemSummaryStatus>))]
        public BookingItemSummaryStatus Status { get; set; }

        /// <summary>
        /// Closed code; present when status is cancelled from aggregate cancellation.
        /// </summary>
        [JsonPropertyName("cancellationReason")]
        public string? CancellationReason { get; set; }

        /// <summary>
        /// Free text; present when status is cancelled from aggregate cancellation.
        /// </summary>
        [JsonPropertyName("cancellationNote")]
        public string? CancellationNote { get; set; }

        /// <summary>
        /// When the row was cancelled.
        /// </summary>
        [JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }

        [JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object?> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BookingItemDetail
    {
        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }

        [JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }

        [JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }

        /// <summary>
        /// Technical and safety ONLY — machine catalog description must not be copied here.
        /// </summary>
        [JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }

        [JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }

        [JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }

        /// <summary>
        /// Aggregate total for this line with traceability for the shown fractions.
        /// </summary>
        [JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total3 Total { get; set; } = new Total3();

        /// <summary>
        /// Line start in IANA zone from GET /cafe/profile.
        /// </summary>
        [JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }

        /// <summary>
        /// Line end exclusive.
        /// </summary>
        [JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }

        [JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingItemDetailStatus>))]
        public BookingItemDetailStatus Status { get; set; }

        /// <summary>
        /// Closed code; present when status is cancelled from aggregate cancellation.
        /// </summary>
        [JsonPropertyName("cancellationReason")]
        public string? CancellationReason { get; set; }

        /// <summary>
        /// Free text; present when status is cancelled from aggregate cancellation.
        /// </summary>
        [JsonPropertyName("cancellationNote")]
        public string? CancellationNote { get; set; }

        /// <summary>
        /// When the row was cancelled.
        /// </summary>
        [JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }

        [JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        /// <summary>
        /// Consecutive pieces in time with paired-cabin flags; at least one.
        /// </summary>
        [JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments2> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments2>();

        [JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object?> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BookingSummary
    {
        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [JsonPropertyName("type")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingSummaryType>))]
        public BookingSummaryType Type { get; set; }

        [JsonPropertyName("paymentMode")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingSummaryPaymentMode>))]
        public BookingSummaryPaymentMode PaymentMode { get; set; }

        [JsonPropertyName("collectionState")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingSummaryCollectionState>))]
        public BookingSummaryCollectionState CollectionState { get; set; }

        /// <summary>
        /// Every payment movement for the aggregate (cards and/or cash portions), at least 1.
        /// </summary>
        [JsonPropertyName("collectionPayments")]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public System.Collections.Generic.ICollection<CollectionPayments> CollectionPayments { get; set; }

        [JsonPropertyName("collectedAt")]
        public System.DateTimeOffset? CollectedAt { get; set; }

        /// <summary>
        /// Short search code, 4 digits as string (unique row and day; X-Calendar-Date).
        /// </summary>
        [JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\d{4}$")]
        public string? Code { get; set; }

        [JsonPropertyName("codeIssueDate")]
        [JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset? CodeIssueDate { get; set; }

        [JsonPropertyName("customerName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string CustomerName { get; set; }

        [JsonPropertyName("guestName")]
        public string? GuestName { get; set; }

        [JsonPropertyName("guestPhone")]
        public string? GuestPhone { get; set; }

        /// <summary>
        /// Aggregate total at book-time for catalog fractions; matches sum of line totals.
        /// </summary>
        [JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total4 Total { get; set; } = new Total4();

        /// <summary>
        /// Rounded total minus sum of payment movements (HalfUp).
        /// </summary>
        [JsonPropertyName("amountDue")]
        [System.ComponentModel.DataAnnotations.Required]
        public AmountDue AmountDue { get; set; } = new AmountDue();

        [JsonPropertyName("createdAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset CreatedAt { get; set; }

        [JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        /// <summary>
        /// Embedded compact cafe context (see GET /cafes/public for full profile).
        /// </summary>
        [JsonPropertyName("cafe")]
        [System.ComponentModel.DataAnnotations.Required]
        public Cafe Cafe { get; set; } = new Cafe();

        /// <summary>
        /// At least one stay; fully cancelled aggregates are not listed.
        /// </summary>
        [JsonPropertyName("items")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Items2> Items { get; set; } = new System.Collections.ObjectModel.Collection<Items2>();

        [JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object?> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class BookingDetail
    {
        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [JsonPropertyName("type")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingDetailType>))]
        public BookingDetailType Type { get; set; }

        [JsonPropertyName("paymentMode")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingDetailPaymentMode>))]
        public BookingDetailPaymentMode PaymentMode { get; set; }

        [JsonPropertyName("collectionState")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(JsonStringEnumConverter<BookingDetailCollectionState>))]
        public BookingDetailCollectionState CollectionState { get; set; }

        /// <summary>
        /// Every payment movement for the aggregate (cards and/or cash portions), at least 1.
        /// </summary>
        [JsonPropertyName("collectionPayments")]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public System.Collections.Generic.ICollection<CollectionPayments2> CollectionPayments { get; set; }

        [JsonPropertyName("collectedAt")]
        public System.DateTimeOffset? CollectedAt { get; set; }

        /// <summary>
        /// Short search code, 4 digits as string (unique row and day; X-Calendar-Date).
        /// </summary>
        [JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\d{4}$")]
        public string? Code { get; set; }

        [JsonPropertyName("codeIssueDate")]
        [JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset? CodeIssueDate { get; set; }

        [JsonPropertyName("customerName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string CustomerName { get; set; }

        [JsonPropertyName("guestName")]
        public string? GuestName { get; set; }

        [JsonPropertyName("guestPhone")]
        public string? GuestPhone { get; set; }

        /// <summary>
        /// Aggregate total at book-time; equals the sum of `items[*].total` in order.
        /// </summary>
        [JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total5 Total { get; set; } = new Total5();

        /// <summary>
        /// Rounded total minus sum of payment movements (HalfUp).
        /// </summary>
        [JsonPropertyName("amountDue")]
        [System.ComponentModel.DataAnnotations.Required]
        public AmountDue2 AmountDue { get; set; } = new AmountDue2();

        [JsonPropertyName("createdAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset CreatedAt { get; set; }

        [JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        /// <summary>
        /// Compact cafe context; price and rounding come only from the embedded total.
        /// </summary>
        [JsonPropertyName("cafe")]
        [System.ComponentModel.DataAnnotations.Required]
        public Cafe2 Cafe { get; set; } = new Cafe2();

        /// <summary>
        /// At least one line at book time.
        /// </summary>
        [JsonPropertyName("items")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Items3> Items { get; set; } = new System.Collections.ObjectModel.Collection<Items3>();

        [JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object?> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
