/// <summary>
/// Stars for a finished level from the seconds it took: 3 up to 60, 2 up to 120, else 1.
/// </summary>
public class StarClass
{
	public static int timeOfMissionCompleted;
	public static int numberOfStars;

	public static void starMethod()
	{
		if (timeOfMissionCompleted <= 60)
		{
			numberOfStars = 3;
		}
		else if (timeOfMissionCompleted <= 120)
		{
			numberOfStars = 2;
		}
		else
		{
			numberOfStars = 1;
		}
	}
}
