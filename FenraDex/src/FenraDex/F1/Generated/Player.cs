namespace FenraDex.F1.Generated {
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Player {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
        [System.Text.Json.Serialization.JsonPropertyName("driverName")]
        [System.ComponentModel.DataAnnotations.Required]
        public string DriverName { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("finishingPosition")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int? FinishingPosition { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("bestLapMs")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int? BestLapMs { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("laps")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<Laps> Laps { get; set; } = new System.Collections.ObjectModel.Collection<Laps>();

        [System.Text.Json.Serialization.JsonPropertyName("sectorBests")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<SectorBests> SectorBests { get; set; } = new System.Collections.ObjectModel.Collection<SectorBests>();

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
