/*
 * High score provider: NewScore submits scores, GetHighScore reads the stored value, and listeners
 * receive long values.
 */
using System;

namespace BrataRen.Framework.Services.HiScore
{
    public interface IHighScore: IProvider
    {
        void NewScore(long score);
        long GetHighScore();
        void AddListener(Action<long> listener);
        void RemoveListener(Action<long> listener);
    }
}
