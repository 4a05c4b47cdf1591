/*
 * Holds a radio type and id, flagging one exact combination.
 */
namespace ZalsaRen {
	class ModelParam {
		public RadioType radio;
		public int id;

		public bool is_200W {
			get {
				return (radio == RadioType.FT857) && (id == 682);
			}
		}
	}

}
