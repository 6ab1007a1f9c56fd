using System;
using System.Collections.Generic;

namespace RSG
{
    /// <summary>
    /// Defines the public interface of a C# Promises/A+ implementation. 
    /// Herein are the base methods provided by C# Promises/A+.
    /// </summary>
    public interface IPromise<PromisedT>
    {
        /// <summary>
        /// Gives the promise a name which is displayed in the toString method.
        /// </summary>
        IPromise<PromisedT> WithName(string name);

        /// <summary>
        /// Adds resolved and rejected handlers for this promise.
        /// If an onRejected handler is not specified or null then this promise will silence the UnhandledException.
        /// </summary>
        /// <param name="onResolved">The Action to be performed when the promise is resolved.</param>
        /// <param name="onRejected">The Action to be performed when the promise is rejected.</param>
        void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);

        /// <summary>
        /// Adds resolved handler for this promise.
        /// </summary>
        /// <param name="onResolved">The Action to be performed when the promise is resolved.</param>
        void Done(Action<PromisedT> onResolved);

        /// <summary>
        /// Marks the promise as Done, and any Unhandled Rejection will be re-thrown in an aggregate exception.
        /// </summary>
        void Done();

        /// <summary>
        /// Add a Fail handler for the promise.
        /// </summary>
        /// <param name="onRejected">The Action to be performed when the promise is rejected.</param>
        IPromise<PromisedT> Catch(Action<Exception> onRejected);

        /// <summary>
        /// Creates a new Promise that will be automatically resolved or rejected per the retun value of onResolved.
        /// </summary>
        /// <param name="onResolved">The Function to invoke when the promise is resolved.</param>
        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved);

        /// <summary>
        /// Creates a new Promise that will be automatically resolved or rejected per the retun value of onResolved.
        /// May return a null promise if this promise is never resolved or rejected.
        /// </summary>
        /// <param name="onResolved">The Function to invoke when the promise is resolved.</param>
        IPromise Then(Func<PromisedT, IPromise> onResolved);

        /// <summary>
        /// Adds onResolved and onReject handlers. Returns a resulting promise.
        /// May return a null promise if this promise is never resolved or rejected.
        /// </summary>
        /// <param name="onResolved">The Action to be performed when the promise is resolved.</param>
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);

        /// <summary>
        /// Adds onResolved and onReject handlers. Returns a resulting promise.
        /// </summary>
        /// <param name="onResolved">The Function to invoke when the promise is resolved.</param>
        /// <param name="onRejected">The Function to invoke when the promise is rejected.</param>
        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);

        /// <summary>
        /// Adds onResolved and onReject handlers. Returns a resulting promise.
        /// Returned promise may be null.
        /// </summary>
        /// <param name="onResolved">The Function to invoke when the promise is resolved.</param>
        /// <param name="onRejected">The Function to invoke when the promise is rejected.</param>
        IPromise Then(Func<PromisedT, IPromise> onResolved, Action<Exception> onRejected);

        /// <summary>
        /// Adds onResolved and onReject handlers. Returns a resulting promise.
        /// </summary>
        /// <param name="onResolved">The Action to be performed when the promise is resolved.</param>
        /// <param name="onRejected">The Action to be performed when the promise is rejected.</param>
        IPromise<PromisedT> Then(Action<PromisedT> onResolved, Action<Exception> onRejected);

        /// <summary>
        /// Adds a transform handler. Returns a resulting promise.
        /// An example of transform would be to transform a IPromise&lt;int&gt; to a IPromise&lt;string&gt;.
        /// </summary>
        /// <param name="transform">The Function that performs the transform.</param>
        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform);

        /// <summary>
        /// Internal method.  Use then.
        /// </summary>
        [Obsolete("Use Then instead")]
        IPromise<ConvertedT> Transform<ConvertedT>(Func<PromisedT, ConvertedT> transform);

        /// <summary>
        /// Returns a promise that resolves when all of the promises in the chain have resolved. Fails as soon as one promise fails.
        /// </summary>
        /// <param name="chain">The Function to invoke when the promise is resolved.</param>
        IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<PromisedT, IEnumerable<IPromise<ConvertedT>>> chain);

        /// <summary>
        /// Returns a promise that resolves when all of the promises in the chain have resolved. Fails as soon as one promise fails.
        /// May return a null if the last chained promise is never resolved or rejected.
        /// </summary>
        /// <param name="chain">The Function to invoke when the promise is resolved.</param>
        IPromise ThenAll(Func<PromisedT, IEnumerable<IPromise>> chain);

        /// <summary>
        /// Returns a promise that resolves when one of the promises in the chain has resolved.
        /// Ignores as many promises passed to it as possible before it is resolved.
        /// </summary>
        /// <param name="chain">The Function to invoke when the promise is resolved.</param>
        IPromise<ConvertedT> ThenRace<ConvertedT>(Func<PromisedT, IEnumerable<IPromise<ConvertedT>>> chain);

        /// <summary>
        /// Returns a promise that resolves when one of the promises in the chain has resolved.
        /// Ignores as many promises passed to it as possible before it is resolved.
        /// May return a null if the last chained promise is never resolved or rejected.
        /// </summary>
        /// <param name="chain">The Function to invoke when the promise is resolved.</param>
        IPromise ThenRace(Func<PromisedT, IEnumerable<IPromise>> chain);


    }
}
