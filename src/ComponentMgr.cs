/*
 * Singleton component holding one shared PoseRecognizer reference that other code sets and reads.
 */
using UnityEngine;

public class ComponentMgr : SingletonMonoBehaviour<ComponentMgr>
{
	PoseRecognizer mPoseRecognizer;

	public PoseRecognizer MPoseRecognizer{
		get{ return mPoseRecognizer;} 
		set{ mPoseRecognizer = value ;}
	}

	public void Init() {
	}

}
