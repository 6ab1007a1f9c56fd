/*
 * Reads live events from GameSparks: each method sends one log event with its key and an optional
 * id, then passes the result to the matching callback. On success, the server script's answer is
 * read from the result.data node of ScriptData; on failure, the error JSON goes to onError. Unlike
 * the leaderboard code, none of the methods checks GS.Authenticated or a user id before sending.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Newtonsoft.Json;
namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
  /// <summary>
  /// Holds no state; every call is independent of the others.
  /// </summary>
  public class LiveEventBackendServiceGameSparksImpl: ILiveEventBackendService {

    #region Public methods

    /// <summary>
    /// Initializes a new instance of the <see cref="BrataRen.Framework.Services.GameBackend.LiveEvent.LiveEventBackendServiceGameSparksImpl"/> class.
    /// </summary>
    public LiveEventBackendServiceGameSparksImpl()
    {
    }

    #endregion

    #region ILiveEventBackendService implementation

    /// <summary>
    /// Gets the live event with the specified id.
    /// </summary>
    /// <param name="i_id">The id of the Live Event to be retrieved.</param>
    /// <param name="onSuccess">An callback method that will be called when the live event is loaded successfully. The live event (if any) will be passed as a parameter to this method.</param>
    /// <param name="onError">An callback method that will be called when the live event cannot be got. The error will be passed as a parameter to this method.</param>
    public void GetLiveEvent
    (
      string                                 i_id, 
      Action<LiveEventRO>                    onSuccess, 
      Action<GameBackendServiceException>    onError
    )
    {
      // The id is sent as given; there is no local check for null or empty ids.
      new
        LogEventRequest().SetEventKey("liveEventGet")
        .SetEventAttribute("liveEventID", i_id)
        .Send((LogEventResponse response) =>
        {
          if (!response.HasErrors)
          {
            // The liveEventData node is turned back into a JSON string and deserialized by
            // Json.NET into LiveEventRO, so its fields map onto that type by Json.NET's property
            // matching; without the node (no such event) onSuccess gets null.
            GSData liveEventData = response.ScriptData.GetGSData("result").GetGSData("data").GetGSData("liveEventData");
            onSuccess(liveEventData == null ? null : JsonConvert.DeserializeObject<LiveEventRO>(liveEventData.JSON));
          }
          else
          {
            onError(new GameBackendServiceException("Cannot get live event data. Error details: " + response.Errors.JSON, response.Errors.JSON));
          }
        });
    }

    /// <summary>
    /// Gets the current active live event.
    /// </summary>
    /// <param name="onSuccess">An callback method that will be called when the active live event is loaded successfully. The current active live event (if any) will be passed as a parameter to this method.</param>
    /// <param name="onError">An callback method that will be called when the active live event cannot be got. The error will be passed as a parameter to this method.</param>
    public void GetActiveLiveEvent
    (
      Action<LiveEventRO>                    onSuccess, 
      Action<GameBackendServiceException>    onError
    )
    {
      // Sends no id; choosing the active event is left to the server script, and the answer is
      // read from the same liveEventData path as GetLiveEvent.
      new
        LogEventRequest().SetEventKey("liveEventGetActive")
        .Send((LogEventResponse response) =>
        {
          if (!response.HasErrors)
          {
            GSData liveEventData = response.ScriptData.GetGSData("result").GetGSData("data").GetGSData("liveEventData");
            onSuccess(liveEventData == null ? null : JsonConvert.DeserializeObject<LiveEventRO>(liveEventData.JSON));
          }
          else
          {
            onError(new GameBackendServiceException("Cannot get active live event data. Error details: " + response.Errors.JSON, response.Errors.JSON));
          }
        });
    }

    /// <summary>
    /// Checks if a live event is active.
    /// </summary>
    /// <param name="i_id">The id of the Live Event to check.</param>
    /// <param name="onSuccess">An callback method that will be called when the backend answers successfully. The boolean with the isActive value will be passed as a parameter to this method.</param>
    /// <param name="onError">An callback method that will be called if the backend returns an error. The error will be passed as a parameter to this method.</param>
    public void IsLiveEventActive
    (
      string                                 i_id, 
      Action<bool>                           onSuccess, 
      Action<GameBackendServiceException>    onError
    )
    {
      new
        LogEventRequest().SetEventKey("liveEventIsActive")
        .SetEventAttribute("liveEventID", i_id)
        .Send((LogEventResponse response) =>
        {
          if (!response.HasErrors)
          {
            // The result is nullable; a null value is reported as false, so only an explicit true
            // counts as active.
            bool? isActive = response.ScriptData.GetGSData("result").GetGSData("data").GetBoolean("isActive");
            onSuccess( isActive != null && (bool) isActive );
          }
          else
          {
            // Backend errors, unlike an absent flag, go to onError with the raw error JSON.
            onError(new GameBackendServiceException("Cannot get live event is active flag. Error details: " + response.Errors.JSON, response.Errors.JSON));
          }
        });
    }

    #endregion
  }
}
