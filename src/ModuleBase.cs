using UnityEngine;
using System.Collections.Generic;

public class ModuleBase : MonoBehaviour {
	[SerializeField] string mModuleName;
	public string MModuleName{
		get{ return mModuleName; }
		set{ mModuleName = value; }
	}
	[SerializeField] ModuleMgr mModuleMgr;
	public ModuleMgr MModuleMgr{
		get{ return mModuleMgr; }
		set{ mModuleMgr = value; }
	}
	[SerializeField] bool mModuleFinished;
	public bool MModuleFinished{
		get{ return mModuleFinished; }
		set{ mModuleFinished = value; }
	}

	List<TransitionBase> mAllTransition = new List<TransitionBase> ();

	protected void AddTransition<U,T>()
	where U : TransitionBase, new()
	where T : ModuleBase{
		// MModuleMgr must be set before this runs; if no module of type T is found, the transition
		// is silently skipped.
		ModuleBase mb = this.MModuleMgr.GetModule<T> ();
		if (mb != null) {
			U t = new U ();
			t.MTargetModules = mb;
			t.MCurrentModule = this;
			t.SetVar ();
			mAllTransition.Add (t);
		} 
	}

	public virtual void DescriptTransition(){
	}
	/// <summary>
	/// Checks the registered transitions.
	/// This can be overridden.
	/// When one meets its conditions, it is returned; it leads to the destination module.
	/// </summary>
	/// <returns>The first transition whose condition is met, or null.</returns>
	public virtual TransitionBase CheckCondition(){
		// Registration order is priority: the first transition returning true wins, and an empty
		// list gives null.
		for(int i=0;i<mAllTransition.Count;i++){
			TransitionBase tb=mAllTransition[i];
			if(tb.CheckCondition()){
				// SetVar runs again on selection, after the call made at registration.
				tb.SetVar();
				return tb;
			}
		}

		return null;
	}
	public virtual void SetVar(){
	}
	/// <summary>
	/// Raises the init event.
	/// </summary>
	public virtual void OnInit(object param){
	}
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	public virtual void OnEnter(ModuleBase prevModule, TransitionBase tb){
		// Overrides that skip base keep the finished flag from the previous visit.
		this.MModuleFinished = false;
	}
	public virtual void OnFadeInFinished(){
		
	}
	/// <summary>
	/// Raises the exit event.
	/// </summary>
	public virtual void OnExit(ModuleBase nextModule){
	}
	public virtual void OnFadeOutFinished(){
	}
}
