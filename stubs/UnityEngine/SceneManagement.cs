// Stand-in for Unity's SceneManager, Scene and AsyncOperation: scenes are build indices. A load takes
// effect at the end of the frame: what is not DontDestroyOnLoad is destroyed and the host places the
// new scene's objects (StandIn.Engine.SceneLoaded).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int index;
        readonly bool unloading;

        internal Scene(int index, bool unloading = false)
        {
            this.index = index;
            this.unloading = unloading;
        }

        public int buildIndex { get { return index; } }

        // False while the scene's objects are destroyed for the next load.
        public bool isLoaded { get { return !unloading; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(StandIn.Engine.activeScene);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            StandIn.Engine.pendingScene = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation(sceneBuildIndex);
            StandIn.Engine.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    // A scene loading in the background: progress rises at the end of each frame (faster with
    // Application.backgroundLoadingPriority High) and stops at 0.9 until allowSceneActivation is true;
    // then the scene loads and progress is 1.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int sceneIndex;
        int ticks;
        float progressValue;
        bool activation = true;

        internal AsyncOperation(int sceneIndex) { this.sceneIndex = sceneIndex; }

        public float progress { get { return progressValue; } }

        public bool allowSceneActivation
        {
            get { return activation; }
            set { activation = value; }
        }

        // One frame of loading; true once the scene may become active.
        internal bool Advance()
        {
            int needed = Application.backgroundLoadingPriority == ThreadPriority.High ? 3 : 9;
            if (ticks < needed) ticks++;
            progressValue = ticks >= needed ? 0.9f : 0.9f * ticks / needed;
            return ticks >= needed && activation;
        }

        internal void Complete()
        {
            progressValue = 1f;
        }
    }
}
