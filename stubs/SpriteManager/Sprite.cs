// Stand-in for the Sprite class of the community SpriteManager script, which can't be had here: only the
// members that LinkedSpriteManager uses, doing the real work.
using UnityEngine;

public class Sprite {

	public SpriteManager manager;     // the manager whose mesh holds this sprite
	public Transform clientTransform; // the transform the sprite follows

	// its corners (top left, bottom left, bottom right, top right) local to clientTransform,
	// and their indices in the manager's vertices and UVs
	public Vector3 v1, v2, v3, v4;
	public int mv1, mv2, mv3, mv4;

	// its animation: the lower left UV of each frame, the frame's UV size, frames per second
	public Vector2[] frames;
	public Vector2 frameSize;
	public float fps;

	private int frame;
	private float timeSinceLastFrame;

	// places its four vertices from clientTransform into the manager's vertices
	public void Transform () {
		manager.vertices[mv1] = clientTransform.TransformPoint(v1);
		manager.vertices[mv2] = clientTransform.TransformPoint(v2);
		manager.vertices[mv3] = clientTransform.TransformPoint(v3);
		manager.vertices[mv4] = clientTransform.TransformPoint(v4);
	}

	// steps the animation by time; false when it has ended
	public bool StepAnim (float time) {
		timeSinceLastFrame += time;
		while (timeSinceLastFrame >= 1f / fps) {
			timeSinceLastFrame -= 1f / fps;
			frame++;
			if (frame >= frames.Length) {
				frame = 0;
				timeSinceLastFrame = 0;
				return false;
			}
			Vector2 uv = frames[frame];
			manager.UVs[mv1] = new Vector2(uv.x, uv.y + frameSize.y);
			manager.UVs[mv2] = uv;
			manager.UVs[mv3] = new Vector2(uv.x + frameSize.x, uv.y);
			manager.UVs[mv4] = uv + frameSize;
		}
		return true;
	}
}
