// Stand-in for Unity's Android bridge. The current activity is the game's ad service on the phone; here no ad
// is shown: each method that the game calls on it is printed with its arguments, and a rewarded video counts as
// watched at once, reported to the "Advertisement" object as Unity's UnitySendMessage does.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine($"activity: {methodName}({string.Join(", ", args)})");
            if (methodName == "interShowRewardedVideo")
            {
                GameObject.Find("Advertisement").SendMessage("UpdateReward", "rewarded");
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}
