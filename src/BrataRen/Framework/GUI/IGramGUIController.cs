/*
 * Base of a panel's controller: the GUI tells it when its panel appears, is opened again while
 * shown (refresh), disappears, and when the application pauses or resumes.
 */
namespace BrataRen.Framework.GUI
{
    public abstract class IGramGUIController
    {
        public abstract void OnRefresh();

        public abstract void OnAppear();

        public abstract void OnDisappear();

        public virtual void OnApplicationPause(bool pauseStatus)
        {
        }
    }
}
