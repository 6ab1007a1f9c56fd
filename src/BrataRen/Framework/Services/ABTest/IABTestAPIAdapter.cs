/*
 * Internal transport contract for the three A/B test calls: register, status notification and
 * test-status lookup. Each call takes its request object plus a success callback and an error
 * callback, so results arrive through those handlers instead of through a return value.
 */
using BrataRen.Framework.GGAnalytics.SDK;
using BrataRen.Framework.Http;
using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Services.ABTest
{
    internal interface IABTestAPIAdapter
    {
        void Register(RegisterRequest i_request,
                      ABTestServiceConsts.InternalRegisterSuccessHandler i_successHandler,
                      ABTestServiceConsts.InternalRegisterErrorHandler i_errorHandler);

        void NotifyStatus(NotifyStatusRequest i_request,
                          ABTestServiceConsts.InternalNotifyStatusSuccessHandler i_successHandler,
                          ABTestServiceConsts.InternalNotifyStatusErrorHandler i_errorHandler);

        void GetTestStatus(GetTestStatusRequest i_request,
                           ABTestServiceConsts.InternalGetTestStatusSuccessHandler i_successHandler,
                           ABTestServiceConsts.InternalGetTestStatusErrorHandler i_errorHandler);
    }
}
