
namespace FenraDex.F1.Generated {
    using System = global::System;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Items12 
    {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("id")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("modeId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineLabel")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(120, MinimumLength=1)]
        public string MachineLabel { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("modeName")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public string ModeName { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("startAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("endAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("status")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverterAttribute(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items12Status>))]
        public Items12Status Status { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancellationReason")]
        public string CancellationReason { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancellationNote")]
        public string CancellationNote { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancelledAt")]
        public System.Nullable<System.DateTimeOffset> CancelledAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("updatedAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(2000, MinimumLength=1)]
        public string MachineSpecifications { get; set; }

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("total")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        public Total31 Total { get; set; } = new Total31();

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("segments")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.MinLengthAttribute(1)]
        public System.Collections.Generic.ICollection<Segments9> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments9>();
    
        [System.Text.Json.Serialization.JsonExtensionDataAttribute]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Items13 
    {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("id")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("modeId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineLabel")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(120, MinimumLength=1)]
        public string MachineLabel { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("modeName")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public string ModeName { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("startAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("endAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("status")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverterAttribute(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items13Status>))]
        public Items13Status Status { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancellationReason")]
        public string CancellationReason { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancellationNote")]
        public string CancellationNote { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancelledAt")]
        public System.Nullable<System.DateTimeOffset> CancelledAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("updatedAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(2000, MinimumLength=1)]
        public string MachineSpecifications { get; set; }

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("total")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        public Total32 Total { get; set; } = new Total32();

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("segments")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.MinLengthAttribute(1)]
        public System.Collections.Generic.ICollection<Segments10> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments10>();
    
        [System.Text.Json.Serialization.JsonExtensionDataAttribute]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Items14 
    {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("id")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid Id { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid MachineId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("modeId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid ModeId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineLabel")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(120, MinimumLength=1)]
        public string MachineLabel { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("modeName")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public string ModeName { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("pricingPlanId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.Guid PricingPlanId { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("startAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset StartAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("endAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset EndAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("status")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        [System.Text.Json.Serialization.JsonConverterAttribute(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<Items14Status>))]
        public Items14Status Status { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancellationReason")]
        public string CancellationReason { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancellationNote")]
        public string CancellationNote { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("cancelledAt")]
        public System.Nullable<System.DateTimeOffset> CancelledAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("updatedAt")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings = true)]
        public System.DateTimeOffset UpdatedAt { get; set; }
        
        [System.Text.Json.Serialization.JsonPropertyNameAttribute("machineSpecifications")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.StringLengthAttribute(2000, MinimumLength=1)]
        public string MachineSpecifications { get; set; }

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("total")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        public Total33 Total { get; set; } = new Total33();

        [System.Text.Json.Serialization.JsonPropertyNameAttribute("segments")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute]
        [System.ComponentModel.DataAnnotations.MinLengthAttribute(1)]
        public System.Collections.Generic.ICollection<Segments11> Segments { get; set; } = new System.Collections.ObjectModel.Collection<Segments11>();
    
        [System.Text.Json.Serialization.JsonExtensionDataAttribute]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }

}
