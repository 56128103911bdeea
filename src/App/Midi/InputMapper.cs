namespace App.Midi
{
	using System.Collections.Generic;
	using global::Core.Modelo;

	internal class InputMapper
	{
		private bool esCirculo;
		private ControlMapper[] codigosControlFiltro = new ControlMapper[2];
		private int?[] ultimosValoresFiltro = new int?[8];

		public InputMapper(Configuracion Configuracion, ControlMapper CodigoCirculo, ControlMapper ControlRecorteFiltroCirculo)
		{
			this.codigosControlFiltro[0] = CodigoCirculo;
			this.codigosControlFiltro[1] = ControlRecorteFiltroCirculo;

			List<Mapeado> mapeadosFiltroClap = new List<Mapeado>();
			foreach (DispositivoEntrada Dispositivo in Configuracion.DispositivosEntrada)
			{
				List<Mapeado> m = Dispositivo.Mapeados.FindAll
				(
					el => DefaultActions.IsControlChangeAction(el.Accion)
				);

				mapeadosFiltroClap.AddRange(m);
			}
		}

		public void RecordSample(Mapeado ItemMapeadoActivado, int Valor)
		{
			string etiqueta = ItemMapeadoActivado.Accion.NombreGUI_CBBox_Actual;
			if (etiqueta == "F#0")
			{
				// The switch note arms or disarms tracking, and dropping the stored values makes
				// the first change after switching only set a new baseline.
				esCirculo = ItemMapeadoActivado.Control.MatchesMaxValue(Valor);
				this.ultimosValoresFiltro = new int?[7];
			}
			else if
			(
				etiqueta == "C0" ||
				etiqueta == "C#0"
			)
			{
				if (esCirculo)
				{
					int indice = etiqueta == "C0" ? 0 : 1;
					// With no earlier value there is no step yet, so only the baseline is stored.
					if (ultimosValoresFiltro[indice].HasValue)
					{
						// The step is inverted: going from 60 to 64 adds -4 to WheelDelta.
						int descuento = -(Valor - ultimosValoresFiltro[indice].GetValueOrDefault());
						codigosControlFiltro[indice].WheelDelta += descuento;
					}
					ultimosValoresFiltro[indice] = Valor;
				}
			}
		}
	}
}
