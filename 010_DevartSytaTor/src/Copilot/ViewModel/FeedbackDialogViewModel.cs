/*
 * Backs a feedback dialog by turning groups of boolean toggles into string answers on one
 * FeedbackModel, which Submit then sends to a feedback web endpoint. Each group of exclusive
 * options shares one private string property: setting any option writes that option's resource
 * text into the model and raises change notices for the whole group. Problem checkboxes instead go
 * through a set that is written back into the model's Problems field after each change. Submit
 * switches IsSubmitting, and with it CanSubmit, around the async call, then either closes the form
 * with OK or exposes the failure through SubmissionStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Resources;
using Devart.Web.Client;

namespace Devart.SytaTor.Copilot.ViewModel
{
	public class FeedbackDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// These are the values stored in the model's PrimaryDatabase. The constructor's
		/// hostingProvider selects a database toggle only when it equals one of these four strings
		/// exactly.
		/// </summary>
		public const string SQLServerProvider = "SQL Server";
		public const string MySQLProvider = "MySQL";
		public const string OracleProvider = "Oracle";
		public const string PostgreSqlProvider = "PostgreSQL";

		/// <summary>
		/// Static, so one client is shared by every dialog instance and is built only when Submit
		/// first uses it.
		/// </summary>
		private static WebService<IDevartFeedbackProxy> _webService;

		private readonly FeedbackModel _feedbackModel;
		private readonly HashSet<string> _problems;
		private Devart.Windows.Forms.Data.Status _status;
		private bool _submitting;

		public FeedbackDialogViewModel(
			string ownerEmail,
			string hostingProvider)
		{
			_problems = new HashSet<string>();
			// Each exclusive group starts on its first option and Score starts at 10, so an
			// untouched form still sends complete answers. Problems starts empty to match the
			// empty set.
			_feedbackModel = new FeedbackModel
			{
				Email = Argument.VerifyNotNull(ownerEmail, nameof(ownerEmail)),
				SatisfactionLevel = CopilotSR.FeedbackForm_SatisfactionLevel_1,
				FutureUsage = CopilotSR.FeedbackForm_FutureUsage_1,
				Problems = string.Empty,
				FavoriteFeature = CopilotSR.FeedbackForm_Feature_1,
				PrimaryDatabase = Argument.VerifyNotNull(hostingProvider, nameof(hostingProvider)),
				Score = 10f
			};
		}

		private static WebService<IDevartFeedbackProxy> FeedbackService
		{
			get
			{
				if (_webService == null)
				{
					// The AiAssistantFeedbackUrl setting, when present, replaces the built-in address.
					_webService = new WebService<IDevartFeedbackProxy>(
						Devart.Shell.ServiceManager.Shell.GetConfigurationSetting("AiAssistantFeedbackUrl") ?? "https://integration-api.vendor.example/api/v1/feedback/",
						url => new CopilotViews.FeedbackWebClient(url));
				}
				return _webService;
			}
		}

		/// <summary>
		/// The setter ignores the bound value, so assigning either true or false selects this
		/// level. All five getters compare against the one stored string, so at most one of them
		/// reads true.
		/// </summary>
		public bool SatisfactionLevel1
		{
			get { return SatisfactionLevel == CopilotSR.FeedbackForm_SatisfactionLevel_1; }
			set { SatisfactionLevel = CopilotSR.FeedbackForm_SatisfactionLevel_1; }
		}

		public bool SatisfactionLevel2
		{
			get { return SatisfactionLevel == CopilotSR.FeedbackForm_SatisfactionLevel_2; }
			set { SatisfactionLevel = CopilotSR.FeedbackForm_SatisfactionLevel_2; }
		}

		public bool SatisfactionLevel3
		{
			get { return SatisfactionLevel == CopilotSR.FeedbackForm_SatisfactionLevel_3; }
			set { SatisfactionLevel = CopilotSR.FeedbackForm_SatisfactionLevel_3; }
		}

		public bool SatisfactionLevel4
		{
			get { return SatisfactionLevel == CopilotSR.FeedbackForm_SatisfactionLevel_4; }
			set { SatisfactionLevel = CopilotSR.FeedbackForm_SatisfactionLevel_4; }
		}

		public bool SatisfactionLevel5
		{
			get { return SatisfactionLevel == CopilotSR.FeedbackForm_SatisfactionLevel_5; }
			set { SatisfactionLevel = CopilotSR.FeedbackForm_SatisfactionLevel_5; }
		}

		/// <summary>
		/// All five level toggles write to this one model field. When SetPropertyValue reports a
		/// change, a notice goes out for every toggle so the option selected before clears in the
		/// view.
		/// </summary>
		private string SatisfactionLevel
		{
			get { return _feedbackModel.SatisfactionLevel; }
			set
			{
				if (SetPropertyValue(() => _feedbackModel.SatisfactionLevel, value))
				{
					OnPropertyChanged(
						nameof(SatisfactionLevel1), nameof(SatisfactionLevel2), nameof(SatisfactionLevel3),
						nameof(SatisfactionLevel4), nameof(SatisfactionLevel5));
				}
			}
		}

		/// <summary>
		/// Same pattern as the satisfaction toggles, backed by the model's FutureUsage text.
		/// </summary>
		public bool FutureUsage1
		{
			get { return FutureUsage == CopilotSR.FeedbackForm_FutureUsage_1; }
			set { FutureUsage = CopilotSR.FeedbackForm_FutureUsage_1; }
		}

		public bool FutureUsage2
		{
			get { return FutureUsage == CopilotSR.FeedbackForm_FutureUsage_2; }
			set { FutureUsage = CopilotSR.FeedbackForm_FutureUsage_2; }
		}

		public bool FutureUsage3
		{
			get { return FutureUsage == CopilotSR.FeedbackForm_FutureUsage_3; }
			set { FutureUsage = CopilotSR.FeedbackForm_FutureUsage_3; }
		}

		private string FutureUsage
		{
			get { return _feedbackModel.FutureUsage; }
			set
			{
				if (SetPropertyValue(() => _feedbackModel.FutureUsage, value))
				{
					OnPropertyChanged(nameof(FutureUsage1), nameof(FutureUsage2), nameof(FutureUsage3));
				}
			}
		}

		/// <summary>
		/// Unlike the exclusive groups, problem toggles are independent checkboxes, and the setter
		/// passes the bound value through.
		/// </summary>
		public bool Problem1
		{
			get { return GetProblemState(CopilotSR.FeedbackForm_Problems_1); }
			set { SetProblemState(CopilotSR.FeedbackForm_Problems_1, value); }
		}

		public bool Problem2
		{
			get { return GetProblemState(CopilotSR.FeedbackForm_Problems_2); }
			set { SetProblemState(CopilotSR.FeedbackForm_Problems_2, value); }
		}

		public bool Problem3
		{
			get { return GetProblemState(CopilotSR.FeedbackForm_Problems_3); }
			set { SetProblemState(CopilotSR.FeedbackForm_Problems_3, value); }
		}

		public bool Problem4
		{
			get { return GetProblemState(CopilotSR.FeedbackForm_Problems_4); }
			set { SetProblemState(CopilotSR.FeedbackForm_Problems_4, value); }
		}

		public bool Problem5
		{
			get { return GetProblemState(CopilotSR.FeedbackForm_Problems_5); }
			set { SetProblemState(CopilotSR.FeedbackForm_Problems_5, value); }
		}

		public bool Problem6
		{
			get { return GetProblemState(CopilotSR.FeedbackForm_Problems_6); }
			set { SetProblemState(CopilotSR.FeedbackForm_Problems_6, value); }
		}

		private bool GetProblemState(string problem)
		{
			return _problems.Contains(problem);
		}

		/// <summary>
		/// Add returns false for a problem already present and Remove returns false for one that is
		/// absent, so a repeated set does nothing. On a real change the set is written into the
		/// model: checking the first and third problems gives their two texts joined by ';', and
		/// clearing both gives an empty string.
		/// </summary>
		private void SetProblemState(string problem, bool value)
		{
			if (value && _problems.Add(problem) || !value && _problems.Remove(problem))
			{
				_feedbackModel.Problems = string.Join(";", _problems);
				OnPropertyChanged(
					nameof(Problem1), nameof(Problem2), nameof(Problem3), nameof(Problem4), nameof(Problem5),
					nameof(Problem6));
			}
		}

		/// <summary>
		/// Exclusive favorite-feature toggles, using the same pattern as the satisfaction group.
		/// </summary>
		public bool Feature1
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_1; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_1; }
		}

		public bool Feature2
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_2; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_2; }
		}

		public bool Feature3
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_3; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_3; }
		}

		public bool Feature4
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_4; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_4; }
		}

		public bool Feature5
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_5; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_5; }
		}

		public bool Feature6
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_6; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_6; }
		}

		public bool Feature7
		{
			get { return FavoriteFeature == CopilotSR.FeedbackForm_Feature_7; }
			set { FavoriteFeature = CopilotSR.FeedbackForm_Feature_7; }
		}

		private string FavoriteFeature
		{
			get { return _feedbackModel.FavoriteFeature; }
			set
			{
				if (SetPropertyValue(() => _feedbackModel.FavoriteFeature, value))
				{
					OnPropertyChanged(
						nameof(Feature1), nameof(Feature2), nameof(Feature3), nameof(Feature4), nameof(Feature5),
						nameof(Feature6), nameof(Feature7));
				}
			}
		}

		public bool SQLServer
		{
			get { return PrimaryDatabase == SQLServerProvider; }
			set { PrimaryDatabase = SQLServerProvider; }
		}

		public bool MySQL
		{
			get { return PrimaryDatabase == MySQLProvider; }
			set { PrimaryDatabase = MySQLProvider; }
		}

		public bool Oracle
		{
			get { return PrimaryDatabase == OracleProvider; }
			set { PrimaryDatabase = OracleProvider; }
		}

		public bool PostgreSQL
		{
			get { return PrimaryDatabase == PostgreSqlProvider; }
			set { PrimaryDatabase = PostgreSqlProvider; }
		}

		private string PrimaryDatabase
		{
			get { return _feedbackModel.PrimaryDatabase; }
			set
			{
				if (SetPropertyValue(() => _feedbackModel.PrimaryDatabase, value))
				{
					OnPropertyChanged(
						nameof(SQLServer), nameof(MySQL), nameof(Oracle), nameof(PostgreSQL));
				}
			}
		}

		public string Role
		{
			get
			{
				return _feedbackModel.Role;
			}
			set
			{
				SetPropertyValue(() => _feedbackModel.Role, value);
			}
		}

		/// <summary>
		/// The model holds a float and the view gets a decimal. A stored 10f reads as 10, and a
		/// decimal written back is narrowed to float.
		/// </summary>
		public decimal Score
		{
			get
			{
				return (decimal)_feedbackModel.Score;
			}
			set
			{
				SetPropertyValue(() => _feedbackModel.Score, (float)value);
			}
		}

		public string Comment
		{
			get
			{
				return _feedbackModel.Comments;
			}
			set
			{
				SetPropertyValue(() => _feedbackModel.Comments, value);
			}
		}

		/// <summary>
		/// A change here also raises CanSubmit, its negation, so a bound submit control is disabled
		/// while a request runs.
		/// </summary>
		public bool IsSubmitting
		{
			get { return _submitting; }
			set
			{
				if (SetPropertyValue(ref _submitting, value))
				{
					OnPropertyChanged(nameof(CanSubmit));
				}
			}
		}

		public bool CanSubmit
		{
			get
			{
				return !IsSubmitting;
			}
		}

		/// <summary>
		/// Null until a submission fails. Submit clears it at the start of each attempt.
		/// </summary>
		public Devart.Windows.Forms.Data.Status SubmissionStatus
		{
			get { return _status; }
			private set { SetPropertyValue(ref _status, value); }
		}

		/// <summary>
		/// Because the method is async void, the caller gets no task to await, and the form is
		/// touched only after the service call completes.
		/// </summary>
		public async void Submit(Form form)
		{
			Argument.VerifyNotNull(form, nameof(form));

			// Cleared before sending so that an error from an earlier attempt disappears.
			SubmissionStatus = null;
			IsSubmitting = true;

			Result result =
				await FeedbackService.Api.SendFeedbackAsync(_feedbackModel);
			if (result.Severity.IsOK())
			{
				// Setting DialogResult on a modal form closes it, and IsSubmitting is left true
				// because the dialog is going away.
				form.DialogResult = DialogResult.OK;
			}
			else
			{
				// On failure the result is wrapped for display, and submitting is enabled again so
				// the user can retry.
				SubmissionStatus = new Devart.Windows.Forms.Data.Status(result);
				IsSubmitting = false;
			}
		}
	}
}
