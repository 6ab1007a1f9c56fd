/*
 * Loads Facebook profile pictures as Texture2D and keeps them in an in-memory cache. The extension
 * methods route every call to the fbPicture object of an IFacebook. Its PictureImplementation
 * checks the cache first and otherwise creates a GetPicture, which downloads the image in a
 * coroutine and reports back through callbacks. A successful download is stored in the cache
 * before the caller's callback runs.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using BrataRen.Framework.SceneAttach;
using System.Collections;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    public static class PictureExtensions
    {
        /// <summary>
        /// Uses the user ID of the current access token, so a logged-in Facebook session is
        /// required.
        /// </summary>
        public static void GetMyPicture(this IFacebook fbProvider, Action<Texture2D> successCallback, Action failureCallback)
        {
            fbProvider.fbPicture.GetPicture(global::Facebook.Unity.AccessToken.CurrentAccessToken.UserId, successCallback, failureCallback);
        }

        public static void GetPicture(this IFacebook fbProvider, string facebookId, Action<Texture2D> successCallback, Action failureCallback)
        {
            fbProvider.fbPicture.GetPicture(facebookId, successCallback, failureCallback);
        }

        /// <summary>
        /// Resolves IFacebook from ServiceLocator on each call, so that service must be registered
        /// before this is used.
        /// </summary>
        public static void GetPicture(this FBUser fbUser, Action<Texture2D> successCallback, Action failureCallback)
        {
            GetPicture
                (ServiceLocator.Instance.GetService<IFacebook>(), fbUser.Id, successCallback, failureCallback);
        }
    }

    public class PictureImplementation
    {
        private const long PICTURE_CACHE_EXPIRATION_DURATION = 3600; // Texture will expire in one hour from the last read/write
        private static Action<Texture2D> receivePictureSuccessCallback;
        private static Action receivePictureFailureCallback;

        /// <summary>
        /// Per instance and keyed by Facebook ID. Expired entries are overwritten by the next
        /// download, never removed.
        /// </summary>
        private readonly Dictionary<string, TextureCache> _pictureCache = new Dictionary<string, TextureCache>();

        // === Class ========================================

        private class TextureCache
        {
            public Texture2D Texture;
            public long Timestamp;
        }

        // === Public ========================================

        public PictureImplementation()
        {

        }

        /// <summary>
        /// Warm up the picture cache for faster loading
        /// </summary>
        /// <param name="facebookIds">Facebook identifiers.</param>
        public void WarmupCache(string[] facebookIds)
        {
            // Requests each ID with empty callbacks only to fill the cache, and a null array
            // throws.
            for (int i = 0; i < facebookIds.Length; ++i)
            {
                GetPicture(
                    facebookIds[i],
                    (Texture2D res) =>
                    {
                    },
                    () =>
                    {
                    });
            }
        }

        public void GetPicture(string facebookId, Action<Texture2D> successCallback, Action failureCallback)
        {
            TextureCache cachedTexture = GetCached(facebookId);

            // A cache hit calls successCallback synchronously, while a miss calls it later from
            // the coroutine.
            if (cachedTexture != null)
            {
                successCallback(cachedTexture.Texture);
                return;
            }

            // get picture from fb using graph api
            new GetPicture(facebookId, (Texture2D picture) =>
            {
                // Stored before the callback runs, so a GetPicture call made from inside
                // successCallback already hits the cache.
                UpdateCache(facebookId, picture);

                successCallback(picture);
            },
            failureCallback);
        }

        // === Private ========================================

        private void UpdateCache(string userId, Texture2D texture)
        {
            // Refreshing an existing entry keeps the same object and resets its timestamp.
            if (_pictureCache.ContainsKey(userId))
            {
                _pictureCache[userId].Texture = texture;
                _pictureCache[userId].Timestamp = TimeUtils.GetTime();
            }
            else
            {
                var newCache = new TextureCache
                {
                    Texture = texture,
                    Timestamp = TimeUtils.GetTime()
                };

                _pictureCache.Add(userId, newCache);
            }
        }

        private TextureCache GetCached(string userId)
        {
            TextureCache cachedTexture = null;

            // An expired entry stays in the dictionary but counts as a miss, which triggers a new
            // download.
            if (_pictureCache.ContainsKey(userId) && IsStillValid(_pictureCache[userId]))
            {
                cachedTexture = _pictureCache[userId];
            }

            return cachedTexture;
        }

        private bool IsStillValid(TextureCache cachedTexture)
        {
            // Age is measured from the last UpdateCache. With a timestamp of 1000, a GetTime of
            // 4599 gives 3599 and counts as valid, while 4600 gives 3600 and does not.
            return (TimeUtils.GetTime() - cachedTexture.Timestamp < PICTURE_CACHE_EXPIRATION_DURATION);
        }
    }

    /// <summary>
    /// Starts its work in the constructor, and the coroutine holds the callbacks until the download
    /// ends.
    /// </summary>
    class GetPicture
    {
        private const int PIC_SIZE = 200;

        private readonly Action _failureCallback;
        private readonly Action<Texture2D> _successCallback;

        public GetPicture(string facebookId, Action<Texture2D> successCallback, Action failureCallback)
        {
            _successCallback = successCallback;
            _failureCallback = failureCallback;

            // Builds a request for a PIC_SIZE by PIC_SIZE picture of facebookId and hands its wait
            // loop to SceneAttachment.AttachCoroutine to be run.
            SceneAttachment.AttachCoroutine(WaitForPicture(new WWW("https://graph.facebook.com/" + facebookId + "/picture?width=" + PIC_SIZE + "&height=" + PIC_SIZE)));
        }

        private IEnumerator WaitForPicture(WWW www)
        {
            // Suspends the coroutine until the download has finished.
            yield return www;

            // check for errors; each read of www.texture makes a new texture, so it is read once
            Texture2D texture = www.error == null ? www.texture : null;
            // A download error goes straight to the failure callback.
            if (www.error != null)
            {
                _failureCallback();
            }
            else if (texture && texture.name == string.Empty && texture.height == 8 && texture.width == 8)
            {
                // A downloaded texture that is 8 by 8 with an empty name is also reported as a
                // failure.
                _failureCallback();
            }
            else if (texture != null)
            {
                _successCallback(texture);
            }
            // Disposed only after the callbacks have run.
            www.Dispose();
        }
    }
}
