using System;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.Common;

namespace Valmebex.EurekaDigital.Host
{
	public partial class Options : Form
	{
		public Options()
		{
			InitializeComponent();
			this.m_tbDBLocation.Text = Configuration.GetDatabaseLocation();
			//Set up units list
			m_cmbUnits.Items.Add(new UnitsType(Language.strMetric, Units.eUnits.Metric));
			m_cmbUnits.Items.Add(new UnitsType(Language.strImperial, Units.eUnits.Imperial));

			//Select the selected units
			foreach (UnitsType units in m_cmbUnits.Items)
			{
				// If the saved units match neither item, nothing is selected and UnitsToUse
				// returns No_Units_Selected.
				if (units.Type == Settings.Instance.UnitsUsed)
				{
					m_cmbUnits.SelectedItem = units;
					break;
				}
			}
		}

		//Exposes the Units Used as selected in the options form.
		public Units.eUnits UnitsToUse
		{
			get
			{
				if (m_cmbUnits.SelectedItem is UnitsType) //Should be but used to push towards non-null validation....
				{
					return ((UnitsType)m_cmbUnits.SelectedItem).Type;	
				}
				return Units.eUnits.Undefined;
			}
		}

		/// <summary>
		/// Creates new objects of type units which have the string representing the units and the
		/// actual units
		/// </summary>
		private class UnitsType
		{
			public string Name = "";
			public Units.eUnits Type = Units.eUnits.Undefined;

			public UnitsType(string name, Units.eUnits type)
			{
				Name = name;
				Type = type;
			}

			//Override method used when showing a unit in the Combo box
			public override string ToString()
			{
				// The combo box shows this Name as the item text.
				return Name;
			}
		}
	}
}
