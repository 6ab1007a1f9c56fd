/*
 * Internal transport contract for the privacy-consent backend. It covers accepting terms,
 * accepting or denying consent, requesting, verifying and deleting personal data, and fetching
 * texts, language content and user data. Every call takes a typed request and reports back through
 * the same pair of post-status success and error handlers, so one handler shape serves all nine
 * request kinds. PostStatusToServer is the generic form, taking a URL, request parameters and an
 * action path.
 */
using BrataRen.Framework.GGAnalytics.SDK;
using BrataRen.Framework.Http;
using BrataRen.Framework.Logger;
using static BrataRen.Framework.Services.DataPolicy.GDPRClientServiceConsts;

namespace BrataRen.Framework.Services.DataPolicy
{
    internal interface IGDPRClientAPIAdapter
    {
        /// <summary>
        /// AcceptToS and the two consent calls below share one callback pair, so a caller tells
        /// their results apart by which request it issued, not by handler type.
        /// </summary>
        void AcceptToS(AcceptToSRESTRequest i_request,
                       InternalPostStatusSuccessHandler i_successResponseHandler,
                       InternalPostStatusErrorHandler i_errorResponseHandler);

        void AcceptConsent(AcceptConsentRESTRequest i_request,
                           InternalPostStatusSuccessHandler i_successResponseHandler,
                           InternalPostStatusErrorHandler i_errorResponseHandler);

        void DenyConsent(DenyConsentRESTRequest i_request,
                           InternalPostStatusSuccessHandler i_successResponseHandler,
                           InternalPostStatusErrorHandler i_errorResponseHandler);

        void ShowPersonalDataRequest(ShowPersonalDataRequestRESTRequest i_request,
                                     InternalPostStatusSuccessHandler i_successResponseHandler,
                                     InternalPostStatusErrorHandler i_errorResponseHandler);

        /// <summary>
        /// Email verification has its own request type, separate from ShowPersonalDataRequest, so
        /// it is issued as a distinct call.
        /// </summary>
        void VerifyEmailForShowPersonalData(VerifyEmailForShowPersonalDataRESTRequest i_request,
                                            InternalPostStatusSuccessHandler i_successResponseHandler,
                                            InternalPostStatusErrorHandler i_errorResponseHandler);

        void DeletePersonalDataRequest(DeletePersonalDataRequestRESTRequest i_request,
                                       InternalPostStatusSuccessHandler i_successResponseHandler,
                                       InternalPostStatusErrorHandler i_errorResponseHandler);

        /// <summary>
        /// Read-style calls such as text and language-content fetches also report through the
        /// post-status handlers.
        /// </summary>
        void GetTextRequest(GetTextRESTRequest i_request,
                            InternalPostStatusSuccessHandler i_successResponseHandler,
                            InternalPostStatusErrorHandler i_errorResponseHandler);

        void GetLanguageContentRequest(GetLanguageContentRESTRequest i_request,
                                       InternalPostStatusSuccessHandler i_successResponseHandler,
                                       InternalPostStatusErrorHandler i_errorResponseHandler);

        void GetUserData(GetUserDataRESTRequest i_request,
                         InternalPostStatusSuccessHandler i_successResponseHandler,
                         InternalPostStatusErrorHandler i_errorResponseHandler);

        /// <summary>
        /// The untyped entry point names its endpoint with a URL plus an action path instead of a
        /// request object.
        /// </summary>
        void PostStatusToServer(string i_url,
                                RequestParameter i_parameters,
                                string i_actionPath,
                                InternalPostStatusSuccessHandler i_successHandler,
                                InternalPostStatusErrorHandler i_errorHandler);
    }
}
