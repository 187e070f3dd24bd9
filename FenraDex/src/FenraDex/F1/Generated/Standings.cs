namespace FenraDex.F1.Generated {
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Standings {
        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
        [System.Text.Json.Serialization.JsonPropertyName("position")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int Position { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("driverName")]
        [System.ComponentModel.DataAnnotations.Required]
        public string DriverName { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("laps")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int Laps { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("gridPosition")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int GridPosition { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("bestLapMs")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int? BestLapMs { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("raceTimeSeconds")]
        [System.ComponentModel.DataAnnotations.Range(0d, 1.7976931348623157E+308)]
        public double? RaceTimeSeconds { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("penaltiesSeconds")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int PenaltiesSeconds { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Status { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("isPlayer")]
        public bool IsPlayer { get; set; }

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }
    }
}
