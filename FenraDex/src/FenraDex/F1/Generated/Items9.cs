namespace FenraDex.F1.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class Items9 
    {
        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;
    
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
        [System.ComponentModel.DataAnnotations.StringLength(120, MinimumLength=1)]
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
        [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<FenraDex.F1.Generated.Items9Status>))]
        public FenraDex.F1.Generated.Items9Status Status { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationReason")]
        public string? CancellationReason { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancellationNote")]
        public string? CancellationNote { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("cancelledAt")]
        public System.DateTimeOffset? CancelledAt { get; set; }
    
        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("total")]
        [System.ComponentModel.DataAnnotations.Required]
        public FenraDex.F1.Generated.Total28 Total { get; set; } = new FenraDex.F1.Generated.Total28();
    
        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    
    }

}
