/*
 * Cycles a material's main texture through nizTextura, wrapping at both ends: with 3 textures,
 * LeftTexture from index 0 selects index 2.
 */
using UnityEngine;

public class brisiMalaGlupaSkripta : MonoBehaviour {
	public Texture[] nizTextura;
	int counter=0;
	public Material terenMat;

	public brisiMalaGlupaSkripta(){}
	public void LeftTexture(){
		if(counter==0){counter=nizTextura.Length-1;} else counter--;
		terenMat.mainTexture =nizTextura[counter];
	}

	public void RightTexture(){
		if(counter==nizTextura.Length-1){counter=0;} else counter++;
		terenMat.mainTexture =nizTextura[counter];
	}

	
}
