/*
 * Wraps the generated SOAP client for the tax-number lookup service behind IAadeAfmInfoClient. The
 * constructor attaches a behaviour that puts the user's credentials in a SOAP header. GetAfmInfo
 * builds the nested request, awaits the service, throws AadeAfmInfoException when the reply has an
 * error code, and otherwise maps the raw records into GetAfmInfoResponse. Two helpers map the
 * address and the VAT flag, and Dispose releases the client.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel.Description;
using System.Threading.Tasks;


namespace RallaDex.FirmRegistryInfoClient
{

    internal class AfmInfoClientImplementation : IAadeAfmInfoClient
    {
        /// <summary>
        /// Created once per instance and reused by every GetAfmInfo call, so one instance carries
        /// one set of credentials.
        /// </summary>
        private RegistryInfoClient.RgWsPublic2Service_InterfaceClient client;

        public AfmInfoClientImplementation(string username, string password)
        {
            // Εγκαινίαση του πελάτη
            client = new RegistryInfoClient.RgWsPublic2Service_InterfaceClient();

            // Endpoint Behaviour που προσθέτει το SOAP Header με τα διαπιστευτήρια του χρήστη.
            var behaviour = new AddSoapHeaderBehavior(username, password);

            // The behaviour is added in the constructor, before any request is sent, so every call
            // made through this client carries the credentials header.
            client.Endpoint.EndpointBehaviors.Add(behaviour);            
        }
        public async Task<GetAfmInfoResponse> GetAfmInfo(string requestedAfm, string byAfm = null,
                                                         DateTime? as_on_date = null)
        {
            // AFMs are trimmed, and a null AFM stays null. as_on_dateSpecified tells the XML
            // serializer to send the date only when the caller gave one.
            var request = new RegistryInfoClient.rgWsPublic2AfmMethodRequest()
            {
                rgWsPublic2AfmMethod = new RegistryInfoClient.rgWsPublic2AfmMethodRequestType()
                {
                    INPUT_REC = new RegistryInfoClient.rg_ws_public2_input_rtType()
                    {
                        afm_called_for = requestedAfm?.Trim(),
                        afm_called_by = byAfm?.Trim(),
                        as_on_date = as_on_date,
                        as_on_dateSpecified = as_on_date.HasValue
                    }
                }
            };

            // ConfigureAwait(false) lets the mapping run without the caller's synchronization
            // context. The chain unwraps the response envelope down to the result record.
            var response = (await client.rgWsPublic2AfmMethodAsync(request).ConfigureAwait(false))
                                        .rgWsPublic2AfmMethodResponse1.result.rg_ws_public2_result_rtType;

            // Any non-null error code stops the call here, so the mapping below only runs on
            // replies without one.
            if (response.error_rec?.error_code != null)
            {
                throw new AadeAfmInfoException(response.error_rec.error_code, response.error_rec.error_descr);
            }

            var basic = response.basic_rec;
            var applicant = response.afm_called_by_rec;
            var activities = response.firm_act_tab;

            // One afm_called_by_rec record fills both the applicant and the operator objects. If
            // the activity table is null, FirmActivities is an empty collection rather than null.
            // PersonType is Natural only when the trimmed description equals "ΦΠ"; any other
            // value, null included, gives Legal.
            var result = new GetAfmInfoResponse
            {
                Id = response.call_seq_id,
                ApplicantInfo = new AfmApplicant
                {
                    Afm = applicant.afm_called_by?.Trim(),
                    Name = applicant.afm_called_by_fullname?.Trim(),
                    AsOnDate = applicant.as_on_date
                },
                Operator = new OperatorAfmInfo()
                {
                    Afm = applicant.token_afm?.Trim(),
                    Name = applicant.token_afm_fullname?.Trim(),
                    Username = applicant.token_username?.Trim()
                },
                AfmInfo = new AfmInfo()
                {
                    LegalStatus = basic.legal_status_descr?.Trim(),
                    FirmFlag = basic.firm_flag_descr?.Trim(),
                    Name = basic.onomasia?.Trim(),
                    CommercialName = basic.commer_title?.Trim(),
                    Afm = basic.afm?.Trim(),
                    Active = basic.deactivation_flag=="1",
                    PersonType = basic.i_ni_flag_descr?.Trim() == "ΦΠ" ? AfmPersonType.Natural : AfmPersonType.Legal,
                    Doy = new DoyInfo()
                    {
                        Id = basic.doy?.Trim(),
                        Description = basic.doy_descr?.Trim()
                    },
                    BusinessAddress = GetBusinessAddress(basic),
                    RegistrationDate = basic.regist_date,
                    StopDate = basic.stop_date,
                    NormalVatSystem = GetNormalVatSystem(basic),
                    FirmActivities = new ReadOnlyCollection<FirmActivity>(
                                        activities?.Select(a => new FirmActivity
                                                {
                                                    Code = a.firm_act_code,
                                                    Description = a.firm_act_descr?.Trim(),
                                                    Primary = a.firm_act_kind == "1"
                                                })?.ToList() ?? new System.Collections.Generic.List<FirmActivity>())
                }
            };

            return result;
        }

        /// <summary>
        /// Returns null when the zip code is null, empty or whitespace, even if a street is
        /// present.
        /// </summary>
        private static BusinessAddressInfo GetBusinessAddress(RegistryInfoClient.rg_ws_public2_basic_rtType basicInfo)
        {
            if (string.IsNullOrWhiteSpace(basicInfo.postal_zip_code))
                return null;

            return new BusinessAddressInfo
            {
                Street = basicInfo.postal_address?.Trim(),
                Number = basicInfo.postal_address_no?.Trim(),
                ZipCode = basicInfo.postal_zip_code?.Trim(),
                Area = basicInfo.postal_area_description?.Trim()
            };
        }

        /// <summary>
        /// The match is case-sensitive after trimming: "Y" gives true, "N" gives false, and
        /// anything else, such as "y", an empty string or null, gives null.
        /// </summary>
        private static bool? GetNormalVatSystem(RegistryInfoClient.rg_ws_public2_basic_rtType basicInfo)
        {
            switch (basicInfo.normal_vat_system_flag?.Trim())
            {
                case "Y":
                    return true;

                case "N":
                    return false;

                default:
                    return null;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Dispose is an explicit interface implementation, so it is reached only through an
        /// IDisposable reference, for example a using block on the IAadeAfmInfoClient returned by
        /// Create.
        /// </summary>
        void IDisposable.Dispose()
        {
            ((IDisposable)client)?.Dispose();
        }
        #endregion
    }
}
