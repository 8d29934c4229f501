/*
 * Message and data contracts for two calls of the rgWsPublic2 service. The version call sends an
 * empty wrapped request and reads back one string. The AFM method call sends rgWsPublic2AfmMethod,
 * whose INPUT_REC holds afm_called_by, afm_called_for and an optional as_on_date. Its reply nests
 * result, then one rg_ws_public2_result_rtType, which carries an error record, an afm_called_by
 * record, a basic record and the firm_act_tab list. The classes only hold data, and the attributes
 * decide every element name, namespace and nil rule.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace RegistryInfoClient {
    
    
    [MessageContract(WrapperName="rgWsPublic2VersionInfo", WrapperNamespace="http://rgwspublic2/RgWsPublic2Service", IsWrapped=true)]
    public partial class rgWsPublic2VersionInfoRequest {
    }
    
    [MessageContract(WrapperName="rgWsPublic2VersionInfoResponse", WrapperNamespace="http://rgwspublic2/RgWsPublic2Service", IsWrapped=true)]
    public partial class rgWsPublic2VersionInfoResponse {
        
        /// <summary>
        /// Order 0 makes this string the first and only child inside the reply's wrapper element.
        /// </summary>
        [MessageBodyMember(Namespace="http://rgwspublic2/RgWsPublic2Service", Order=0)]
        public string result;
    }
    
    [MessageContract(IsWrapped=false)]
    public partial class rgWsPublic2AfmMethodRequest {
        
        /// <summary>
        /// IsWrapped=false means no wrapper element is written, so this element is the direct child
        /// of the SOAP body.
        /// </summary>
        [MessageBodyMember(Namespace="http://rgwspublic2/RgWsPublic2Service", Order=0)]
        [XmlElement(Namespace="http://rgwspublic2/RgWsPublic2Service")]
        public rgWsPublic2AfmMethodRequestType rgWsPublic2AfmMethod;
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2Service")]
    public partial class rgWsPublic2AfmMethodRequestType {
        
        public rg_ws_public2_input_rtType INPUT_REC { get; set; }
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2")]
    public partial class rg_ws_public2_input_rtType {
        
        /// <summary>
        /// IsNullable=true writes a null string as an empty element marked xsi:nil instead of
        /// leaving the element out.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public string afm_called_by { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string afm_called_for { get; set; }
        
        /// <summary>
        /// DataType date writes only the year, month and day, with no time part.
        /// </summary>
        [XmlElement(DataType="date", IsNullable=true)]
        public System.DateTime? as_on_date { get; set; }
        
        /// <summary>
        /// XmlSerializer writes as_on_date only when this flag is true. At its default of false the
        /// element is left out even when a date is set, and with true and a null date it is written
        /// as nil.
        /// </summary>
        [XmlIgnore]
        public bool as_on_dateSpecified { get; set; }
    }
    
    [MessageContract(IsWrapped=false)]
    public partial class rgWsPublic2AfmMethodResponse {
        
        /// <summary>
        /// A C# member cannot share its enclosing type's name, so the field has a 1 suffix. Name
        /// and XmlElement keep rgWsPublic2AfmMethodResponse as the element name on the wire.
        /// </summary>
        [MessageBodyMember(Name="rgWsPublic2AfmMethodResponse", Namespace="http://rgwspublic2/RgWsPublic2Service", Order=0)]
        [XmlElement("rgWsPublic2AfmMethodResponse", Namespace="http://rgwspublic2/RgWsPublic2Service")]
        public rgWsPublic2AfmMethodResponseType rgWsPublic2AfmMethodResponse1;
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2Service")]
    public partial class rgWsPublic2AfmMethodResponseType {
        
        public rgWsPublic2AfmMethodResponseTypeResult result { get; set; }
    }
    
    [XmlType(AnonymousType=true, Namespace="http://rgwspublic2/RgWsPublic2Service")]
    public partial class rgWsPublic2AfmMethodResponseTypeResult {
        
        /// <summary>
        /// The explicit namespace puts this element in the namespace of the rg_ws_public2_* types,
        /// not in the one of the type that holds it.
        /// </summary>
        [XmlElement(Namespace="http://rgwspublic2/RgWsPublic2")]
        public rg_ws_public2_result_rtType rg_ws_public2_result_rtType { get; set; }
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2")]
    public partial class rg_ws_public2_result_rtType {
        
        /// <summary>
        /// Null when the reply marks the element nil or leaves it out.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public decimal? call_seq_id { get; set; }
        
        /// <summary>
        /// These three records have no nil rule of their own. Each one stays null when the reply
        /// lacks its element, so a reader of a reply cannot assume any of them is set.
        /// </summary>
        public rg_ws_public2_error_rtType error_rec { get; set; }
        
        public rg_ws_public2_afm_called_by_rtType afm_called_by_rec { get; set; }
        
        public rg_ws_public2_basic_rtType basic_rec { get; set; }
        
        /// <summary>
        /// Written as a firm_act_tab element with one item child per entry. With IsNullable=false a
        /// null entry is skipped instead of being written as nil. The array stays null when the
        /// reply has no firm_act_tab element.
        /// </summary>
        [XmlArrayItem("item", IsNullable=false)]
        public rg_ws_public2_firm_act_rtType[] firm_act_tab { get; set; }
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2")]
    public partial class rg_ws_public2_error_rtType {
        
        [XmlElement(IsNullable=true)]
        public string error_code { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string error_descr { get; set; }
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2")]
    public partial class rg_ws_public2_afm_called_by_rtType {
        
        [XmlElement(IsNullable=true)]
        public string token_username { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string token_afm { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string token_afm_fullname { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string afm_called_by { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string afm_called_by_fullname { get; set; }
        
        /// <summary>
        /// Uses the same date-only form as the request's as_on_date.
        /// </summary>
        [XmlElement(DataType="date", IsNullable=true)]
        public System.DateTime? as_on_date { get; set; }
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2")]
    public partial class rg_ws_public2_basic_rtType {
        
        [XmlElement(IsNullable=true)]
        public string afm { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string doy { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string doy_descr { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string i_ni_flag_descr { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string deactivation_flag { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string firm_flag_descr { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string onomasia { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string commer_title { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string legal_status_descr { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string postal_address { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string postal_address_no { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string postal_zip_code { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string postal_area_description { get; set; }
        
        /// <summary>
        /// regist_date and stop_date are both date-only, and either is null when the reply gives
        /// nil.
        /// </summary>
        [XmlElement(DataType="date", IsNullable=true)]
        public System.DateTime? regist_date { get; set; }
        
        [XmlElement(DataType="date", IsNullable=true)]
        public System.DateTime? stop_date { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string normal_vat_system_flag { get; set; }
    }
    
    [XmlType(Namespace="http://rgwspublic2/RgWsPublic2")]
    public partial class rg_ws_public2_firm_act_rtType {
        
        /// <summary>
        /// Nullable, so a nil code reads as null rather than as zero.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public decimal? firm_act_code { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string firm_act_descr { get; set; }
        
        [XmlElement(IsNullable=true)]
        public string firm_act_kind { get; set; }
    }
}
