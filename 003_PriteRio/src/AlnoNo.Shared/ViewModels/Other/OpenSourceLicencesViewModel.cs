/*
 * Lists open source licences, loaded from ILicenceService each time the view is created; Licences
 * stays null until then.
 */
using AlnoNo.Services;
using AlnoNo.Components.About;
using System.Collections.Generic;
using System.Linq;

namespace AlnoNo.ViewModels.Other
{
    public class OpenSourceLicencesViewModel : ViewModelBase
	{
        private readonly ILicenceService _licenceProviderService;

		public OpenSourceLicencesViewModel(ILicenceService licenceProviderService)
		{
            _licenceProviderService = licenceProviderService;
		}

		public IList<Licence> Licences
		{
			get;
			private set;
		}

		public override void OnViewCreated()
		{
			base.OnViewCreated();
			// ToList runs the load once here, so the view binds to a fixed list.
			Licences = _licenceProviderService.LoadLicences().ToList();
		}
	}
}
