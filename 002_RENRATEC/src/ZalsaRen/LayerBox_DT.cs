/*
 * A LayerBox that walks up to 10 ancestor levels, with BeginInit and EndInit that do nothing.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace ZalsaRen {
	class LayerBox_DT : LayerBox, ISupportInitialize {

		#region Constructor -----------------------------------------------

		public LayerBox_DT(string name)
			: base(name, 10) {
		}

		#endregion Constructor --------------------------------------------



		#region ISupportInitialize メンバ -------------------
		public void BeginInit() {}
		public void EndInit() {}

		#endregion
	}
}
