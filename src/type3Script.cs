/*
 * Animates a pulsing icon and two sparks that trace mirrored paths around a rectangle. Both run as
 * Invoke chains that reschedule themselves, each step starting an iTween move or scale.
 */
using UnityEngine;

public class type3Script : MonoBehaviour {

    public GameObject type3Spark1;
    public GameObject type3Spark2;
    public GameObject MGIcon;
    float sparkMoveSpeed;
    float posX;
    float posY;

	// Use this for initialization
	void Start () {
        // posY sits 0.9 below the object, so the vertical targets posY + 0.48 and posY + 1.25 end
        // up 0.42 below and 0.35 above it.
        posX = this.transform.position.x;
        posY = this.transform.position.y-0.9f;
        print("pos::" + posX + "::" + posY);
        // scaleOut and scaleIn each schedule the other after 0.5 s, so MGIcon pulses between scale
        // 0.7 and 1 forever.
        scaleOut();
        // sparkMoveSpeed is used as a duration in seconds and must be set before moveTo1, whose
        // Invoke and tweens read it.
        sparkMoveSpeed = 1f;
        moveTo1();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void scaleIn()
    {
        Invoke("scaleOut", 0.5f);
        iTween.ScaleTo(MGIcon, iTween.Hash("x", 1, "y", 1, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
    public void scaleOut()
    {
        Invoke("scaleIn", 0.5f);
        iTween.ScaleTo(MGIcon, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    public void moveTo1()
    {
        // Each step schedules the next after the same time its own tween takes, so the loop runs
        // horizontal 1 s, vertical 0.5 s, horizontal 1 s, vertical 0.5 s, with the sparks swapping
        // sides on each horizontal leg.
        Invoke("moveTo2", sparkMoveSpeed);
        iTween.MoveTo(type3Spark1,iTween.Hash("x", posX-1.18f,"time",sparkMoveSpeed, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(type3Spark2,iTween.Hash("x", posX+1.13f,"time",sparkMoveSpeed, "easetype", iTween.EaseType.linear));
    }
    public void moveTo2()
    {
        Invoke("moveTo3",sparkMoveSpeed/2f);
        iTween.MoveTo(type3Spark1, iTween.Hash("y", posY + 0.48f, "time", sparkMoveSpeed/2f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(type3Spark2, iTween.Hash("y", posY + 0.48f, "time", sparkMoveSpeed/2f, "easetype", iTween.EaseType.linear));
    }
    public void moveTo3()
    {
        Invoke("moveTo4",sparkMoveSpeed);
        iTween.MoveTo(type3Spark1,iTween.Hash("x", posX+1.13f,"time",sparkMoveSpeed, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(type3Spark2,iTween.Hash("x", posX-1.18f,"time",sparkMoveSpeed, "easetype", iTween.EaseType.linear));
    }
    public void moveTo4()
    {
        Invoke("moveTo1", sparkMoveSpeed / 2f);
        iTween.MoveTo(type3Spark1, iTween.Hash("y", posY + 1.25f, "time", sparkMoveSpeed / 2f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(type3Spark2, iTween.Hash("y", posY + 1.25f, "time", sparkMoveSpeed / 2f, "easetype", iTween.EaseType.linear));
    }
}
