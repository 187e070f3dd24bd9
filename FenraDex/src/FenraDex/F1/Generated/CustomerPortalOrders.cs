namespace FenraDex.F1.Generated
{
    
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended."
    #pragma warning disable 114 // Disable "CS0114 '{derivedDto}.RaisePropertyChanged(String)' hides inherited member 'dtoBase.RaisePropertyChanged(String)'. To make the current member override that implementation, add the override keyword. Otherwise add the new keyword."
    #pragma warning disable 472 // Disable "CS0472 The result of the expression is always 'false' since a value of type 'Int32' is never equal to 'null' of type 'Int32?'
    #pragma warning disable 612 // Disable "CS0612 '...' is obsolete"
    #pragma warning disable 1573 // Disable "CS1573 Parameter '...' has no matching param tag in the XML comment for ...
    #pragma warning disable 1591 // Disable "CS1591 Missing XML comment for publicly visible type or member ..."
    #pragma warning disable 8073 // Disable "CS8073 The result of the expression is always 'false' since a value of type 'T' is never equal to 'null' of type 'T?'"
    #pragma warning disable 3016 // Disable "CS3016 Arrays as attribute arguments is not CLS-compliant"
    
    #nullable enable
    
    using System = global::System;
    using TextJson = System.Text.Json.Serialization;


    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Items4 
    {
        [TextJson.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [TextJson.JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }

        [TextJson.JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }

        [TextJson.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }

        [TextJson.JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string? ModeName { get; set; }

        [TextJson.JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }

        [TextJson.JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }

        [TextJson.JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }

        [TextJson.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<Items4Status>))]
        public Items4Status Status { get; set; }

        [TextJson.JsonPropertyName("cancellationReason")]
        public string? CancellationReason { get; set; }

        [TextJson.JsonPropertyName("cancellationNote")]
        public string? CancellationNote { get; set; }

        [TextJson.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }

        [TextJson.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [TextJson.JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }

        [TextJson.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total21 Total { get; set; } = new Total21();

        [TextJson.JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments5> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments5>();

        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [TextJson.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Upcoming 
    {
        [TextJson.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [TextJson.JsonPropertyName("type")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<UpcomingType>))]
        public UpcomingType Type { get; set; }

        [TextJson.JsonPropertyName("paymentMode")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<UpcomingPaymentMode>))]
        public UpcomingPaymentMode PaymentMode { get; set; }

        [TextJson.JsonPropertyName("collectionState")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<UpcomingCollectionState>))]
        public UpcomingCollectionState CollectionState { get; set; }

        [TextJson.JsonPropertyName("collectionPayments")]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public System.Collections.Generic.ICollection<CollectionPayments14>? CollectionPayments { get; set; }

        [TextJson.JsonPropertyName("collectedAt")]
        public System.DateTimeOffset? CollectedAt { get; set; }

        [TextJson.JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\d{4}$")]
        public string? Code { get; set; }

        [TextJson.JsonPropertyName("codeIssueDate")]
        [TextJson.JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset? CodeIssueDate { get; set; }

        [TextJson.JsonPropertyName("customerName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string? CustomerName { get; set; }

        [TextJson.JsonPropertyName("guestName")]
        public string? GuestName { get; set; }

        [TextJson.JsonPropertyName("guestPhone")]
        public string? GuestPhone { get; set; }

        [TextJson.JsonPropertyName("createdAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset CreatedAt { get; set; }

        [TextJson.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [TextJson.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total22 Total { get; set; } = new Total22();

        [TextJson.JsonPropertyName("amountDue")]
        [System.ComponentModel.DataAnnotations.Required]
        public AmountDue14 AmountDue { get; set; } = new AmountDue14();

        [TextJson.JsonPropertyName("cafe")]
        [System.ComponentModel.DataAnnotations.Required]
        public Cafe14 Cafe { get; set; } = new Cafe14();

        [TextJson.JsonPropertyName("items")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Items18> Items { get; set; } = new System.Collections.ObjectModel.Collection<Items18>();

        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [TextJson.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Past 
    {
        [TextJson.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [TextJson.JsonPropertyName("type")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<PastType>))]
        public PastType Type { get; set; }

        [TextJson.JsonPropertyName("paymentMode")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<PastPaymentMode>))]
        public PastPaymentMode PaymentMode { get; set; }

        [TextJson.JsonPropertyName("collectionState")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [TextJson.JsonConverter(typeof(TextJson.JsonStringEnumConverter<PastCollectionState>))]
        public PastCollectionState CollectionState { get; set; }

        [TextJson.JsonPropertyName("collectionPayments")]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public System.Collections.Generic.ICollection<CollectionPayments15>? CollectionPayments { get; set; }

        [TextJson.JsonPropertyName("collectedAt")]
        public System.DateTimeOffset? CollectedAt { get; set; }

        [TextJson.JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\d{4}$")]
        public string? Code { get; set; }

        [TextJson.JsonPropertyName("codeIssueDate")]
        [TextJson.JsonConverter(typeof(DateFormatConverter))]
        public System.DateTimeOffset? CodeIssueDate { get; set; }

        [TextJson.JsonPropertyName("customerName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string? CustomerName { get; set; }

        [TextJson.JsonPropertyName("guestName")]
        public string? GuestName { get; set; }

        [TextJson.JsonPropertyName("guestPhone")]
        public string? GuestPhone { get; set; }

        [TextJson.JsonPropertyName("createdAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset CreatedAt { get; set; }

        [TextJson.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [TextJson.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total23 Total { get; set; } = new Total23();

        [TextJson.JsonPropertyName("amountDue")]
        [System.ComponentModel.DataAnnotations.Required]
        public AmountDue15 AmountDue { get; set; } = new AmountDue15();

        [TextJson.JsonPropertyName("cafe")]
        [System.ComponentModel.DataAnnotations.Required]
        public Cafe15 Cafe { get; set; } = new Cafe15();

        [TextJson.JsonPropertyName("items")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Items19> Items { get; set; } = new System.Collections.ObjectModel.Collection<Items19>();

        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [TextJson.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }

    }

}
