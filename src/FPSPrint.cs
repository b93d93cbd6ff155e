/*
 * Counts frames over intervals of at least updateInterval seconds of real time and keeps the
 * latest rate for OutFps.
 */
using UnityEngine; 
 
public class FPSPrint : MonoBehaviour 
{
   public float updateInterval = 0.5f;
   private double lastInterval;
   private int frames = 0;
   private float fps;
   private int  SaveFrames;
   private float SaveddeltaTime;
 
   void Start()
   {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
		fps = 0f;
   }
 
   void  Update() 
   {
	    ++frames;
	    float timeNow = Time.realtimeSinceStartup;
	    if (timeNow > lastInterval + updateInterval)
	    {
	        SaveFrames = frames;
			SaveddeltaTime = (float)(timeNow - lastInterval);
	        // E.g. 31 frames in 0.52 s give about 59.6 fps. The fps value stays 0 until the first
	        // interval ends.
	        fps = SaveFrames / SaveddeltaTime;
	        frames = 0;
	        lastInterval = timeNow;
	    } 
   }

    public float OutFps() {
       return fps;
   }
}
