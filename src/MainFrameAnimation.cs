/*
 * Plays a sprite-sheet animation by stepping the material's texture offset through a countX by
 * countY grid of cells, scrollSpeed cells per second.
 */
using UnityEngine;

public class MainFrameAnimation : MonoBehaviour {
    public int scrollSpeed = 5;
    private float offsetX= 0.0f ;
    private float offsetY= 0.0f ;
    
    public int countX = 4;
    public int countY = 4;
    
    private Vector2 singleTexSize;
    
    private float oldFrame = 0;
        
    void  Start (){
    
        singleTexSize = new Vector2 (1.0f / countX, 1.0f / countY);
        renderer.material.mainTextureScale = singleTexSize;
    }
    
    void  Update ()
    {
        float time = Mathf.Floor (Time.time * scrollSpeed);
        if(this.oldFrame == time)
        {
            return ;
        }
        this.oldFrame = time;
        offsetX = time / countX;
        // With a 4 by 4 grid, frame 5 gives offsetX 1.25, which wraps to column 1, and offsetY
        // -(5-1)/4/4 = -0.25, one row down; frame 16 returns to row 0.
        offsetY = -(time - time % countX) / countY / countX ;
        renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offsetX, offsetY));
    }

    void OnGUI()
    {
        // The oldFrame check makes this extra call do nothing until the frame number changes.
        this.Update();
    }
}
