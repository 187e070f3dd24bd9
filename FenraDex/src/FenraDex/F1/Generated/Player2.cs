// ReSharper disable CommentTypo
namespace FenraDex.F1.Generated
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended."
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Player2 
    {
        /// <summary>
        /// The driver name.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("driverName")]
        [System.ComponentModel.DataAnnotations.Required]
        public string DriverName { get; set; }

        /// <summary>
        /// The player position when race is completed; omitted if race incomplete.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("finishingPosition")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int? FinishingPosition { get; set; }

        /// <summary>
        /// Player best lap in milliseconds.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("bestLapMs")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int? BestLapMs { get; set; }

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }

        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

        /// <summary>
        /// All the recorded lap times and their sector times, when and where they were set.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("laps")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<Laps2> Laps { get; set; } = new System.Collections.ObjectModel.Collection<Laps2>();

        /// <summary>
        /// Best sector times per track sector for this player.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("sectorBests")]
        [System.ComponentModel.DataAnnotations.Required]
        public System.Collections.Generic.ICollection<SectorBests2> SectorBests { get; set; } = new System.Collections.ObjectModel.Collection<SectorBests2>();

    }

}

namespace FenraDex.F1.Generated
{
    #pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended."
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Standings2 
    {
        /// <summary>
        /// The current position of the driver (1-based).
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("position")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int Position { get; set; }

        /// <summary>
        /// The driver name.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("driverName")]
        [System.ComponentModel.DataAnnotations.Required]
        public string DriverName { get; set; }

        /// <summary>
        /// Laps completed.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("laps")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int Laps { get; set; }

        /// <summary>
        /// The grid position.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("gridPosition")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int GridPosition { get; set; }

        /// <summary>
        /// Best lap time in milliseconds; null when no lap.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("bestLapMs")]
        [System.ComponentModel.DataAnnotations.Range(1, 2147483647)]
        public int? BestLapMs { get; set; }

        /// <summary>
        /// The race time in seconds; omitted if not race time.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("raceTimeSeconds")]
        [System.ComponentModel.DataAnnotations.Range(0, 1.7976931348623157E+308)]
        public double? RaceTimeSeconds { get; set; }

        /// <summary>
        /// Penalties awarded to the driver in seconds.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("penaltiesSeconds")]
        [System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
        public int PenaltiesSeconds { get; set; }

        /// <summary>
        /// The status of the driver.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Status { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("isPlayer")]
        public bool IsPlayer { get; set; }

        [System.Text.Json.Serialization.JsonExtensionData]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get { return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>()); }
            set { _additionalProperties = value; }
        }

        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
    }
}
