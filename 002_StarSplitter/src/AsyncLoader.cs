/*
 * Starts loading the scene at build index level, which is static and defaults to 1.
 */
using UnityEngine;

public class AsyncLoader : MonoBehaviour
{
	public static int level = 1;

	public CountDownAnimator animator;
	public AsyncOperation async;

	void Start()
	{
		async = Application.LoadLevelAsync(level);
	}

	void Update()
	{

	}
}
