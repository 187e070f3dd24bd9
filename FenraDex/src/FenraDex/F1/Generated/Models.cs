namespace FenraDex.F1.Generated
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Current lifecycle state of the edge device.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Response152State
    {
        [System.Runtime.Serialization.EnumMember(Value = "UNENROLLED")]
        UNENROLLED = 0,
        [System.Runtime.Serialization.EnumMember(Value = "READY")]
        READY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "PAIRED")]
        PAIRED = 2,
        [System.Runtime.Serialization.EnumMember(Value = "LOGOUT_PENDING")]
        LOGOUT_PENDING = 3,
        [System.Runtime.Serialization.EnumMember(Value = "REVOKED")]
        REVOKED = 4,
    }

    /// <summary>
    /// Upload segment lifecycle state. Edge sends COMPLETE after successful upload + server confirm.
    /// INCOMPLETE marks recoverable disconnect-mid-upload. FAILED marks non-recoverable error.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Response233State
    {
        [System.Runtime.Serialization.EnumMember(Value = "OPEN")]
        OPEN = 0,
        [System.Runtime.Serialization.EnumMember(Value = "UPLOADING")]
        UPLOADING = 1,
        [System.Runtime.Serialization.EnumMember(Value = "PROCESSING")]
        PROCESSING = 2,
        [System.Runtime.Serialization.EnumMember(Value = "COMPLETE")]
        COMPLETE = 3,
        [System.Runtime.Serialization.EnumMember(Value = "INCOMPLETE")]
        INCOMPLETE = 4,
        [System.Runtime.Serialization.EnumMember(Value = "FAILED")]
        FAILED = 5,
    }

    /// <summary>
    /// Upload segment lifecycle state. Edge sends COMPLETE after successful upload + server confirm.
    /// INCOMPLETE marks recoverable disconnect-mid-upload. FAILED marks non-recoverable error.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Response264State
    {
        [System.Runtime.Serialization.EnumMember(Value = "OPEN")]
        OPEN = 0,
        [System.Runtime.Serialization.EnumMember(Value = "UPLOADING")]
        UPLOADING = 1,
        [System.Runtime.Serialization.EnumMember(Value = "PROCESSING")]
        PROCESSING = 2,
        [System.Runtime.Serialization.EnumMember(Value = "COMPLETE")]
        COMPLETE = 3,
        [System.Runtime.Serialization.EnumMember(Value = "INCOMPLETE")]
        INCOMPLETE = 4,
        [System.Runtime.Serialization.EnumMember(Value = "FAILED")]
        FAILED = 5,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules10Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules2Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules3Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules4Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules5Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules6Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules7Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules8Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Rules9Weekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum RulesWeekday
    {
        [System.Runtime.Serialization.EnumMember(Value = "MONDAY")]
        MONDAY = 0,
        [System.Runtime.Serialization.EnumMember(Value = "TUESDAY")]
        TUESDAY = 1,
        [System.Runtime.Serialization.EnumMember(Value = "WEDNESDAY")]
        WEDNESDAY = 2,
        [System.Runtime.Serialization.EnumMember(Value = "THURSDAY")]
        THURSDAY = 3,
        [System.Runtime.Serialization.EnumMember(Value = "FRIDAY")]
        FRIDAY = 4,
        [System.Runtime.Serialization.EnumMember(Value = "SATURDAY")]
        SATURDAY = 5,
        [System.Runtime.Serialization.EnumMember(Value = "SUNDAY")]
        SUNDAY = 6,
    }
}
#pragma warning restore  // Restore warnings
