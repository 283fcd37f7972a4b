/*
 * Links a current module to a target module; ModuleBase sets both ends, calls SetVar, and later
 * picks the first transition whose CheckCondition returns true.
 */
using UnityEngine;

public class TransitionBase {
	[SerializeField] ModuleBase mCurrentModule;
	public ModuleBase MCurrentModule{
		get{ return mCurrentModule; }
		set{ mCurrentModule = value; }
	}
	[SerializeField] ModuleBase mTargetModules;
	public ModuleBase MTargetModules{
		get{ return mTargetModules; }
		set{ mTargetModules = value; }
	}
	object mParam0;
	public object MParam0{
		get{ return mParam0; }
		set{ mParam0 = value; }
	}
	/// <summary>
	/// The base version always returns false, so a transition only fires if a subclass overrides
	/// this.
	/// </summary>
	public virtual bool CheckCondition(){
		return false;
	}
	public virtual void SetVar(){
	}
}
