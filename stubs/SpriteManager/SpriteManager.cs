// Stand-in for the community SpriteManager script, which can't be had here: only the members that
// LinkedSpriteManager uses, doing the real work. Sprites are added by putting them in the lists and
// their vertices, UVs, colours, normals and triangles in the arrays (then set vertCountChanged).
using UnityEngine;
using System.Collections;

public class SpriteManager : MonoBehaviour {

	public ArrayList activeBlocks = new ArrayList();      // sprites that follow their clientTransform
	public ArrayList activeBillboards = new ArrayList();  // sprites that face the camera
	public ArrayList playingAnimations = new ArrayList(); // sprites whose animation plays

	// the mesh that draws all the sprites, and its arrays
	public Mesh mesh;
	public Vector3[] vertices = new Vector3[0];
	public Vector2[] UVs = new Vector2[0];
	public Color[] colors = new Color[0];
	public Vector3[] normals = new Vector3[0];
	public int[] triIndices = new int[0];

	public bool vertCountChanged;
	public bool uvsChanged;
	public bool colorsChanged;
	public bool updateBounds;
	public bool autoUpdateBounds;

	protected float animTimeElapsed;
	protected Sprite tempSprite;
	protected int i;

	protected virtual void Awake () {
		mesh = GetComponent<MeshFilter>().mesh;
	}
}
