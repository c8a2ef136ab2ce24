using UnityEngine;

public class AnimatedTextureExtendedUV : MonoBehaviour {

	// sprite sheet size
	public int colCount = 16;
	public int rowCount = 8;

	private int num = -1;  // animation playing
	private float startTime;

	// called every frame: starts over only when num changes
	public void UpdateValues(int startingAnimationPos, int loopCounter, int totalFrames, int fps, int num)
	{
		if(num != this.num)
		{
			this.num = num;
			startTime = Time.time;
		}

		int frame = (int)((Time.time - startTime) * fps);

		if(frame >= totalFrames) // then again from loopCounter
			frame = loopCounter + (frame - totalFrames) % Mathf.Max(1, totalFrames - loopCounter);

		Vector2 size = new Vector2(1.0f / colCount, 1.0f / rowCount);

		renderer.material.mainTextureScale = size;
		renderer.material.mainTextureOffset = new Vector2(frame * size.x, 1 - (startingAnimationPos + 1) * size.y); // rows from the top
	}
}
