/*
 * Builds a landscape report with one table of Medicaid providers, leaving out PersonalCarePlus and
 * Host types. Each row shows type, name, city, address and contact numbers. A thin top border
 * separates each provider row, and column widths follow their content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Report.Tool3;


public class ProvidersReport: Common.Report.Tool3.Document
{		
	public override string Name { get { return "Providers report"; } }
	
	public override void Create() 
	{
		Landscape = true;

		var page = AddPage();
		page.Table.Append("Type", "Name", "City", "Address", "Phones\\Faxes");  

		foreach (var p in Billing.MedicaidProvider.All)
		{
			if (p.ProviderType == TELBELIA.DomainModel.Billing.MedicaidProviderType.PersonalCarePlus)
				continue;

			if (p.ProviderType == TELBELIA.DomainModel.Billing.MedicaidProviderType.Host)
				continue;
			
			var phonesAndFaxes = new List<string>();

			// Phones and faxes each get a labelled line only when present, so a provider with
			// neither gets an empty cell.
			if (p.Phones.Length > 0)
				phonesAndFaxes.Add("Phones:" + String.Join(", ", p.Phones));

			if (p.Faxes.Length > 0)
				phonesAndFaxes.Add("Faxes:" + String.Join(", ", p.Faxes));

			page.Table.Append(p.TypeName, p.Name, p.City, p.Address, String.Join("\n", phonesAndFaxes.ToArray()));
			// Rows.Count - 1 is the row just appended.
			page.Table.SetBorder(page.Table.Rows.Count - 1, RectangleStyle.Border.Top, 0.01f);
		}

		page.Table.SetColumnWidth(Common.Report.Tool3.Table.Column.SizePolicy.ProportionalToContent, new int[] { 0, 1, 2, 3, 4 }); 
	}
}
