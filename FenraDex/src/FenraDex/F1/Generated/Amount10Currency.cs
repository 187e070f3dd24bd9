namespace FenraDex.F1.Generated {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Amount10Currency {
        
        [System.Runtime.Serialization.EnumMember(Value = @"INR")]
        INR = 0,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.7.1.0 (NJsonSchema v11.6.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum Amount11Currency {
        
        [System.Runtime.Serialization.EnumMember(Value = @"INR")]
        INR = 0,
    }
}
