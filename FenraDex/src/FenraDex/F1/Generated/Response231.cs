using System.Collections.Generic;
using Cafe.F1.Core;
using System;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;


namespace FenraDex.F1.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    
    public partial class Response231 
    {
        private System.Collections.Generic.IDictionary<string, object>? _additionalProperties;

        [System.Text.Json.Serialization.JsonPropertyName("code")]
        [System.ComponentModel.DataAnnotations.Required()]
        [System.ComponentModel.DataAnnotations.StringLength(128, MinimumLength = 16)]
        public string Code { get; set; } = default!;

        [System.Text.Json.Serialization.JsonPropertyName("pairingUrl")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.Uri PairingUrl { get; set; } = default!;

        [System.Text.Json.Serialization.JsonPropertyName("expiresAt")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset ExpiresAt { get; set; } = default!;

        [System.Text.Json.Serialization.JsonPropertyName("machineLabel")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string MachineLabel { get; set; } = default!;

        [System.Text.Json.Serialization.JsonPropertyName("cafeName")]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public string CafeName { get; set; } = default!;

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
