namespace FenraDex.F1.Generated
{
    #pragma warning disable // Disable all warnings

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Items10
    {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items10Status>))]
        public Items10Status Status { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cancellationReason")]
        public string CancellationReason { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cancellationNote")]
        public string CancellationNote { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total29 Total { get; set; } = new Total29();

        [System.Text.Json.Serialization.JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments7> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments7>();

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Items11
    {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("machineId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("modeId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength = 1)]
        public string MachineLabel { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("modeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string ModeName { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("startAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("endAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items11Status>))]
        public Items11Status Status { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cancellationReason")]
        public string CancellationReason { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cancellationNote")]
        public string CancellationNote { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public Total30 Total { get; set; } = new Total30();

        [System.Text.Json.Serialization.JsonPropertyName("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2000, MinimumLength = 1)]
        public string MachineSpecifications { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("segments")]
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public System.Collections.Generic.ICollection<Segments8> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments8>();

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
