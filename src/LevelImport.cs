/*
 * Builds a level from a texture by reading one pixel column at a time and placing prefabs at each
 * pixel's x and y in world units. The column index i is a field, so each SpawnColumn call
 * continues where the last one stopped. Start builds columns 0 to 19, and Update adds one more
 * column each time it finds the public flag cameraMovedEnough true. In each pixel, the strongest
 * colour channel chooses the family: red for platforms and pickups, green for blocks and jump
 * obstacles, blue for breakable blocks and access items. The weaker channels pick the variant, and
 * pickups also depend on the GameController's play type and reward flags.
 */
using UnityEngine;

public class LevelImport : MonoBehaviour {

	public Texture2D level;

	public GameObject red1;
	public GameObject red2;
	public GameObject red3;
	public GameObject red4;
	public GameObject red5;
	public GameObject redLow;
	public GameObject[] block;
	public GameObject[] blockLow;
	public GameObject[] moss;
	
	public GameObject access;
	public GameObject pickup1;
	public GameObject pickup2;
	public GameObject pickup3;
	public GameObject[] bonusItem;
	/// <summary>
	/// Next slot of bonusItem to use; it advances by one after each bonus item is placed and is not
	/// reset here.
	/// </summary>
	private int bonusCount = 0; 

	public GameObject[] jump1x2; 
	public GameObject[] jump2x2; 
	public GameObject[] jump2x4;

	public GameObject hide;

	public GameObject[] blockGrass;

	/// <summary>
	/// Update checks this flag every frame, clears it and spawns one column, so each time it is set
	/// true yields one new column.
	/// </summary>
	public bool cameraMovedEnough = false;

	private GameController GC;

	Color color;
	/// <summary>
	/// Column (x) to read next; it starts at 0 and only SpawnColumn advances it. j holds the row
	/// being read and is a field as well.
	/// </summary>
	private int i; 
	private int j;

	private GameObject bl;

	void Awake() {

		// Looked up in Awake so that GC is ready before Start spawns columns, which read its play
		// type and reward flags.
		GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();  

	}

	void Start () {

		// Prepopulate
		while( i < 20 ) {
			// SpawnColumn increments i, so this loop builds columns 0 through 19.
			SpawnColumn();
		}
	
	} 

	int Spawn( GameObject[] stack, int index, int i, int j ) {

		GameObject o = stack[index];

		// No Nulls
		if( o != null ) {
			if(index==stack.Length-1) { index=0; } else { index++; }
			o.transform.position = new Vector3( i, j, 0);				
		}

		return index;
	}

	bool Check2x2( Color color, int i, int j ) {

		if( level.GetPixel(i, 	  j+1).g == color.g ) {
			if( level.GetPixel(i+1, 	  j+0).g == color.g ) {
				if( level.GetPixel(i+1, 	  j+1).g == color.g ) {
					return true;
				}
			}
		}

		return false;

	} // Check2x2

	/// <summary>
	/// True when the pixel just below (i, j) is exactly white in RGB, with alpha ignored;
	/// SpawnColumn then uses the low block variant, shifted down 0.32 units.
	/// </summary>
	bool IsLowerBlock( int i, int j ) {

		// if it's a white block it's a lower block
		if( level.GetPixel( i, j-1 ).r == 1 && level.GetPixel( i, j-1 ).g == 1 && level.GetPixel( i, j-1 ).b == 1 ) {
			return true;
		}

		return false;

	} // IsLowerBlock		

	bool IsUpperBlock( int i, int j ) {

		// if it's a white block it's an upper block
		if( level.GetPixel( i, j+1 ).r == 1 && level.GetPixel( i, j+1 ).g == 1 && level.GetPixel( i, j+1 ).b == 1 ) {
			return true; 
		}

		return false;

	} // IsUpperBlock		

	int TypeOfSpecialBlock( Color color, int i, int j ) {

		// Big

		if( level.GetPixel(i+2, j+0).g == color.g ) {
		if( level.GetPixel(i+2, j+1).g == color.g ) {

		if( level.GetPixel(i+3, j+0).g == color.g ) {
		if( level.GetPixel(i+3, j+1).g == color.g ) {

		if( level.GetPixel(i+4, j+0).g == color.g ) {
		if( level.GetPixel(i+4, j+1).g == color.g ) {

		if( level.GetPixel(i+5, j+0).g == color.g ) {
		if( level.GetPixel(i+5, j+1).g == color.g ) {

			return 2; // big

		}}
		}}
		}}
		}}
		 	// Tall - 2x4
		if( level.GetPixel(i, 	  j+2).g == color.g ) {
			if( level.GetPixel(i+1, 	  j+2).g == color.g ) {
				if( level.GetPixel(i, 	  j+3).g == color.g ) {
					if( level.GetPixel(i+1, 	  j+3).g == color.g ) { 
						return 3; // tall
					}
				}
			}
		}	
		// Normal - 2x2
		if( level.GetPixel(i, 	  j+1).g == color.g ) {
			if( level.GetPixel(i+1, 	  j+1).g == color.g ) {
				// 2x2 must have gap behind
				if( level.GetPixel(i-1, 	  j).g != color.g ) {
					return 1; // normal
				}
			}
		}

		// Small - 1x1
		if( level.GetPixel(i, j+1).g != color.g ) { // UP
			if( level.GetPixel(i+1, j).g != color.g ) { // RIGHT

				// 1x1 must have gap behind
				if( level.GetPixel(i-1, 	  j).g != color.g ) {
					return 0; // small
				}
			}
		}
		return-1;

	} // TypeOfSpecialBlock

	/// <summary>
	/// Classifies a green obstacle's shape from pixel alpha around (i, j), where alpha 0 means an
	/// empty cell. Any result other than -1 needs an empty left cell, a filled below-left cell and
	/// an empty above-left cell. In a rectangular shape with empty cells on its left, this matches
	/// only the bottom-left cell: the cell to its right fails because its left is filled, and the
	/// cell above fails because its below-left is empty.
	/// </summary>
	int TypeOfSpecialBlock2( Color color, int i, int j ) {

		int returnType = -1;

		if( level.GetPixel(i-1, 	  j).a == 0 ) { 
		if( level.GetPixel(i-1, 	  j-1).a != 0 ) { 

		if( level.GetPixel(i-1, 	  j).a == 0 ) {
			if( level.GetPixel(i-1, 	  j+1).a == 0 ) {

				// With the right neighbour filled, a second filled cell at i+2 gives 2 (big);
				// otherwise an empty cell two rows up gives 1 (normal); otherwise the result is 3
				// (tall). An empty right neighbour gives 0 (small). For example, a 2x4 shape has
				// (i+1,j) filled, (i+2,j) empty and (i,j+2) filled, so it returns 3.
				if( level.GetPixel(i+1, 	  j).a != 0 ) {
					// BIG
					if( level.GetPixel(i+2, 	  j).a != 0 ) {
						returnType = 2;
					// NORMAL
					} else if( level.GetPixel(i, 	  j+2).a == 0 ) {
						returnType = 1;
					// TALL
					} else {
						returnType = 3;
					}
				} else {
					// SMALL
					returnType = 0;
				}
			}
		}
		}
		}

		return returnType;

	} // TypeOfSpecialBlock2


	/// <summary>
	/// Spawns every prefab for column i, walking rows j from 0 up to the texture height, then moves
	/// i on by one. Each colour branch ends with continue, so a pixel is handled by at most one
	/// family. Pixels with no strictly largest channel, such as gray, also spawn nothing.
	/// </summary>
	void SpawnColumn( ) {

		for( j = 0; j < level.height; j++ ) {

			color = level.GetPixel(i,j);

			// ignore white (back of the matter)
			if( color == Color.white ) {
				continue; 
			}

			if( IsRed(color) ) {

				// normal platform
				if( color.g == 0f && color.b == 0f ) {


					// Pure red is a plain platform. Rows below 3 always get redLow, and every
					// platform sits 0.2 up at z 1.
					if( j < 3 ) {
						Instantiate( redLow, new Vector3(i,j+0.2f,1), Quaternion.identity );
					} else {

						// Weighted pick: a value below 0.8 gives red1 (80%), and each following
						// 0.05 step gives red2 to red5 (5% each). For example, 0.87 falls in
						// [0.85, 0.9) and spawns red3.
						float red = Random.value;
						if( red < 0.8f ) {
							Instantiate( red1, new Vector3(i,j+0.2f,1), Quaternion.identity );

						} else if( red < 0.85f ) {
							Instantiate( red2, new Vector3(i,j+0.2f,1), Quaternion.identity );
						} else if( red < 0.9f ) {
							Instantiate( red3, new Vector3(i,j+0.2f,1), Quaternion.identity );
						} else if( red < 0.95f ) {
							Instantiate( red4, new Vector3(i,j+0.2f,1), Quaternion.identity );
						} else {
							Instantiate( red5, new Vector3(i,j+0.2f,1), Quaternion.identity );
						}
					}

					
					continue; 
				}

				// items
				if( color.b == 0 ) {

					// item
					if( GC.playType == PlayType.Normal ) {

						// Red with no blue and some green: a green level below 0.5 gives pickup3,
						// below 0.75 gives pickup2, and otherwise pickup1. Each spawns only in
						// Normal play with its reward flag on.
						if( color.g < 0.5f ) {
							if( GC.rewSpeed ) {
								Instantiate( pickup3, new Vector3(i, j, 0), Quaternion.identity ); 
							}
						} else if( color.g < 0.75f ) {
							if( GC.rewSustenance ) {
								Instantiate( pickup2, new Vector3(i, j, 0), Quaternion.identity );
							}
						} else {
							if( GC.rewBreak ) {
								Instantiate( pickup1, new Vector3(i, j, 0), Quaternion.identity );					
							}
						}									

					}

				}

				// bonus
				if( color.g == 0 ) {
					// Red with no green has non-zero blue, because pure red was handled above.
					// Blue in [0.5, 0.75) places the next bonusItem when rewAccess is on, and blue
					// below 0.5 places nothing. Red with both green and blue above zero matches
					// neither test.
					if( GC.playType == PlayType.Normal ) {
						if( color.b < 0.5f ) {
							// key
						} else if( color.b < 0.75f ) {
							// breakable
							if( GC.rewAccess ) {
								Instantiate( bonusItem[bonusCount], new Vector3(i, j, 0), Quaternion.identity );
								bonusCount++;

							}
						}
					}
				}

				continue; 

			} // red

			// green
			if( IsGreen(color) ) {
				// Green below full intensity marks a jump obstacle, and TypeOfSpecialBlock2 gives
				// its size.
				if( color.g < 1f ) { 

					switch( TypeOfSpecialBlock2(color,i,j) ) {
						case 0: // small
							// Obstacle prefabs sit at the centre of the cells they cover: 1x2 at
							// (i, j+0.5), 2x2 at (i+0.5, j+0.5) and 2x4 at (i+0.5, j+1.5). Moss
							// goes at z -0.1 over the left column.
							Instantiate( jump1x2[ Random.Range( 0, jump1x2.Length ) ], new Vector3(i,j+0.5f,0), Quaternion.identity );
							AddExtraGrass(i,j);
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j, -0.1f), Quaternion.identity );
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j + 1, -0.1f), Quaternion.identity );
							break;
						case 1: // normal
							Instantiate( jump2x2[ Random.Range( 0, jump2x2.Length ) ], new Vector3(i+0.5f,j+0.5f,0), Quaternion.identity );
							AddExtraGrass(i,j);
							AddExtraGrass(i+1,j);
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j, -0.1f), Quaternion.identity );
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j + 1, -0.1f), Quaternion.identity );
							break;
						case 2: // big nothing
							break;
						case 3: // tall						
							Instantiate( jump2x4[ Random.Range( 0, jump2x4.Length ) ], new Vector3(i+0.5f,j+1.5f,0), Quaternion.identity );
							AddExtraGrass(i,j);
							AddExtraGrass(i+1,j);
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j      , -0.1f ), Quaternion.identity );
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j + 1, -0.1f ), Quaternion.identity );
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j + 2, -0.1f ), Quaternion.identity );
							Instantiate( moss[ Random.Range( 0, moss.Length ) ], new Vector3( i, j + 3, -0.1f ), Quaternion.identity );
							break;
						default:
							break;
					}

				} else {

					// Full green is a solid block. A white pixel below switches it to blockLow,
					// lowered 0.32, and that variant gets no extra grass.
					if( IsLowerBlock(i, j) == true ) {

						Instantiate( blockLow[ Random.Range( 0, blockLow.Length ) ], new Vector3(i,j-0.32f,0), Quaternion.identity );
					} else {
						Instantiate( block[ Random.Range( 0, block.Length ) ], new Vector3(i,j,0), Quaternion.identity );
						AddExtraGrass(i,j);
					}

					// Runs for both block variants.
					HideNeighbour(i,j);

					// Moss is added only when the left pixel has alpha 0.
					if( IsEmpty( i-1, j ) ) { 
						Instantiate( moss[ Random.Range(0,moss.Length)], new Vector3( i,j, -0.1f), Quaternion.identity );
					}



				}

				continue;
			} // green

			// blue
			if( IsBlue(color) ) {

				// breakable normal
				if( color.g == 0f && color.r == 0f ) {

					// Blue with zero red and green builds the same blocks as the green branch, but
					// each one's Obstacle component is destroyed, so these blocks lack that
					// component's collision handling.
					if( IsLowerBlock(i, j) == true ) {

						
						bl = Instantiate( blockLow[ Random.Range( 0, blockLow.Length ) ], new Vector3(i,j-0.32f,0), Quaternion.identity ) as GameObject;
						Destroy( bl.GetComponent<Obstacle>() );

					} else {
						bl = Instantiate( block[ Random.Range( 0, block.Length ) ], new Vector3(i,j,0), Quaternion.identity ) as GameObject;
						Destroy( bl.GetComponent<Obstacle>() );
						AddExtraGrass(i,j);
					}

					HideNeighbour(i,j);

				} else {

					// Any other blue pixel places an access item, except in Bonus play.
					if( GC.playType != PlayType.Bonus ) {
						Instantiate( access, new Vector3(i, j, 0), Quaternion.identity );

					}

				}

				continue;
			} // blue
		}

		// Advancing i here is what lets Start's loop and Update step through the columns.
		i++;

	} // SpawnColumn

	/// <summary>
	/// Each colour test needs its channel strictly greater than both others, so ties match none.
	/// For example, yellow (1,1,0) is neither red nor green, and SpawnColumn skips it.
	/// </summary>
	bool IsGreen( Color color ) {
		if( color.g > color.r && color.g > color.b ) {
			return true;
		}
		return false;
	}
	bool IsBlue( Color color ) {

		if( color.b > color.g && color.b > color.r ) {
			return true;
		}
		return false;
	}	

	bool IsPureBlue( Color color ) {

		if( color.g == 0 && color.r == 0 ) {
			return true;
		}

		return false;
	}	

	bool IsRed( Color color ) {

		if( color.r > color.g && color.r > color.b ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Empty means fully transparent (alpha 0), the same rule TypeOfSpecialBlock2 uses.
	/// </summary>
	bool IsEmpty( int ii, int jj ) {
		if( level.GetPixel(ii,jj).a == 0 ) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Grass goes in front at z -0.2, and only when the pixel below passes IsRed.
	/// </summary>
	void AddExtraGrass( int i, int j ) {

		if( IsRed( level.GetPixel(i,j-1) ) ) {
			// add extra grass
			Instantiate( blockGrass[Random.Range(0,blockGrass.Length)], new Vector3(i,j,-0.2f), Quaternion.identity );
		}

	}

	/// <summary>
	/// Places a hide object on the shared edge, half a unit right or half a unit up, when the
	/// neighbour there passes IsGreen or IsPureBlue (red and green both zero).
	/// </summary>
	void HideNeighbour( int i, int j ) {

		if( IsGreen( level.GetPixel(i+1,j)) || IsPureBlue( level.GetPixel(i+1,j)) ) { 
			Instantiate( hide, new Vector3(i+0.5f,j,0), Quaternion.identity );
		}
		if( IsGreen( level.GetPixel(i,j+1))  || IsPureBlue( level.GetPixel(i,j+1))) { 
			Instantiate( hide, new Vector3(i,j+0.5f,0), Quaternion.identity );
		}
		
	}

	/// <summary>
	/// Clears the flag before spawning, so one raise produces one column.
	/// </summary>
	void Update( ) {

		if( cameraMovedEnough ) {
			cameraMovedEnough = false; 
			SpawnColumn(); 
		}

	} // update
}
