/*
 * Panel whose shown state drives its GameObject's active flag, with a Dispose hook that runs every
 * time it is deactivated.
 */
using UnityEngine;

namespace BlankFramework{
	public class DrawerPanel:Panel{
		
		protected bool _active;
		public bool Active{
			get{
				return _active;
			}
			set{
				_active = value;
				gameObject.SetActive(value);
			}
		}
		
		public DrawerPanel(){
			_active = true;
		}
		
		public virtual void Activate(){
			Active = true;
			
		}
		
		public virtual void Deactivate(){
			Active = false;
			Dispose ();
		}

		public virtual void Dispose(){
		}

	}
}
