/// <summary>
/// Makes one T on first use and hands out that same one for the rest of the run, across scene loads.
/// </summary>
public class Singleton<T> where T : class, new() {

	private static T instance;
	
	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
	
}
