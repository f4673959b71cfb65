/*
 * Holds the AI Assistant's English texts as static properties, each returning a fixed string
 * literal. Nothing here reads resources, culture or settings, and every call returns the same
 * interned instance. Several texts are composite format strings with placeholders such as {0} and
 * {1}. string.Format throws FormatException when given fewer arguments than the highest index
 * needs. Some texts begin or end with a space. Some properties return the same text yet stay
 * separate, so editing one never changes another.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The AI Assistant's texts.
	/// </summary>
	public static class CopilotSR
	{
		public static string AttachDatabaseDatabaseExplorerGroup
		{
			get { return "Database Explorer"; }
		}

		public static string AttachDatabaseDocumentsGroup
		{
			get { return "Documents"; }
		}

		public static string AttachDatabaseNoMatchingConnections
		{
			get { return "No matching connections"; }
		}

		public static string AttachDatabaseNoMatchingDocuments
		{
			get { return "No matching documents"; }
		}

		public static string AttachDatabaseSelectConnection
		{
			get { return "Select a connection"; }
		}

		/// <summary>
		/// One placeholder: formatting with "sales" gives "Attached database: sales".
		/// </summary>
		public static string AttachDatabaseText
		{
			get { return "Attached database: {0}"; }
		}

		/// <summary>
		/// With "sales" as the argument, this gives "The assistant reads the metadata of sales to
		/// answer", with no closing period.
		/// </summary>
		public static string AttachDatabaseTooltip
		{
			get { return "The assistant reads the metadata of {0} to answer"; }
		}

		/// <summary>
		/// The Authenticator texts from here on have no placeholders, so they can be shown without
		/// formatting.
		/// </summary>
		public static string AuthenticatorErrorInvalidLicenseNumber
		{
			get { return "The license number is not valid."; }
		}

		public static string AuthenticatorErrorServerConnectionFailure
		{
			get { return "Cannot connect to the AI Assistant service. Check your Internet connection."; }
		}

		public static string AuthenticatorErrorServerInternalError
		{
			get { return "The AI Assistant service is not available. Try again later."; }
		}

		public static string AuthenticatorErrorSubscriptionExpired
		{
			get { return "Your AI Assistant subscription has expired."; }
		}

		public static string AuthenticatorErrorTrialExpired
		{
			get { return "Your AI Assistant trial has expired."; }
		}

		public static string AuthenticatorErrorTrialStartFailure
		{
			get { return "The AI Assistant trial could not be started."; }
		}

		public static string BuyNowButton
		{
			get { return "Buy Now"; }
		}

		public static string ChatMessengerViewMessageEditNullText
		{
			get { return "Ask a question or type / for commands"; }
		}

		public static string ChatViewAllChatsCommand
		{
			get { return "All Chats"; }
		}

		public static string ChatViewLogOutCommand
		{
			get { return "Sign Out"; }
		}

		/// <summary>
		/// Same text as NewChatName, but a separate property, so changing one leaves the other as
		/// it is.
		/// </summary>
		public static string ChatViewNewChatCommand
		{
			get { return "New Chat"; }
		}

		/// <summary>
		/// CopilotProductName, CopilotWindowCaption and MenuPopupAiAssistantText all return "AI
		/// Assistant" but are separate, so each can change on its own.
		/// </summary>
		public static string CopilotProductName
		{
			get { return "AI Assistant"; }
		}

		public static string CopilotWindowCaption
		{
			get { return "AI Assistant"; }
		}

		public static string DeleteChatToolTip
		{
			get { return "Delete chat"; }
		}

		public static string DetachCommandText
		{
			get { return "Detach"; }
		}

		public static string DiscoverAllFeaturesCommandText
		{
			get { return "Discover All Features"; }
		}

		public static string DocumentationSearchProgress
		{
			get { return "Searching the documentation..."; }
		}

		public static string EditChatToolTip
		{
			get { return "Rename chat"; }
		}

		public static string ExplainCmdText
		{
			get { return "Explain Code"; }
		}

		public static string ExplainCmdToolTip
		{
			get { return "Ask the AI Assistant to explain the selected code"; }
		}

		public static string ExplainErrorCurrentChatCmdText
		{
			get { return "Explain Error in Current Chat"; }
		}

		public static string ExplainErrorCurrentChatCmdToolTip
		{
			get { return "Ask the AI Assistant to explain the error in the current chat"; }
		}

		public static string ExplainErrorNewChatCmdText
		{
			get { return "Explain Error in New Chat"; }
		}

		public static string ExplainErrorNewChatCmdToolTip
		{
			get { return "Ask the AI Assistant to explain the error in a new chat"; }
		}

		/// <summary>
		/// The FeedbackForm_ texts are questions plus numbered options sharing their prefix:
		/// Feature_1 to _7, FutureUsage_1 to _3, Problems_1 to _6 and SatisfactionLevel_1 to _5.
		/// </summary>
		public static string FeedbackForm_Comment
		{
			get { return "Anything else you would like to tell us?"; }
		}

		public static string FeedbackForm_Failure
		{
			get { return "Your feedback could not be sent. Try again later."; }
		}

		public static string FeedbackForm_Feature
		{
			get { return "Which features do you use most?"; }
		}

		public static string FeedbackForm_Feature_1
		{
			get { return "Writing SQL from plain language"; }
		}

		public static string FeedbackForm_Feature_2
		{
			get { return "Explaining code"; }
		}

		public static string FeedbackForm_Feature_3
		{
			get { return "Optimizing queries"; }
		}

		public static string FeedbackForm_Feature_4
		{
			get { return "Fixing errors"; }
		}

		public static string FeedbackForm_Feature_5
		{
			get { return "Questions about the database schema"; }
		}

		public static string FeedbackForm_Feature_6
		{
			get { return "Web search"; }
		}

		/// <summary>
		/// Returns "Other", the same text as FeedbackForm_Problems_6, but as its own property.
		/// </summary>
		public static string FeedbackForm_Feature_7
		{
			get { return "Other"; }
		}

		public static string FeedbackForm_FutureUsage
		{
			get { return "Will you keep using the AI Assistant?"; }
		}

		public static string FeedbackForm_FutureUsage_1
		{
			get { return "Yes"; }
		}

		public static string FeedbackForm_FutureUsage_2
		{
			get { return "Not sure"; }
		}

		public static string FeedbackForm_FutureUsage_3
		{
			get { return "No"; }
		}

		/// <summary>
		/// Has no numbered options, only the two end labels FeedbackForm_Nps_NotLikely and
		/// FeedbackForm_Nps_ExtremelyLikely.
		/// </summary>
		public static string FeedbackForm_Nps
		{
			get { return "How likely are you to recommend the AI Assistant to a colleague?"; }
		}

		public static string FeedbackForm_Nps_ExtremelyLikely
		{
			get { return "Extremely likely"; }
		}

		public static string FeedbackForm_Nps_NotLikely
		{
			get { return "Not at all likely"; }
		}

		public static string FeedbackForm_PrimaryDatabase
		{
			get { return "Which database do you work with most?"; }
		}

		public static string FeedbackForm_Problems
		{
			get { return "Which problems did you run into?"; }
		}

		public static string FeedbackForm_Problems_1
		{
			get { return "Wrong answers"; }
		}

		public static string FeedbackForm_Problems_2
		{
			get { return "Slow answers"; }
		}

		public static string FeedbackForm_Problems_3
		{
			get { return "Answers ignore my database"; }
		}

		public static string FeedbackForm_Problems_4
		{
			get { return "Sign-in problems"; }
		}

		public static string FeedbackForm_Problems_5
		{
			get { return "Token limit reached too soon"; }
		}

		public static string FeedbackForm_Problems_6
		{
			get { return "Other"; }
		}

		public static string FeedbackForm_Role
		{
			get { return "What is your role?"; }
		}

		public static string FeedbackForm_SatisfactionLevel
		{
			get { return "How satisfied are you with the AI Assistant?"; }
		}

		/// <summary>
		/// The five levels run in order from 1, very dissatisfied, to 5, very satisfied.
		/// </summary>
		public static string FeedbackForm_SatisfactionLevel_1
		{
			get { return "Very dissatisfied"; }
		}

		public static string FeedbackForm_SatisfactionLevel_2
		{
			get { return "Dissatisfied"; }
		}

		public static string FeedbackForm_SatisfactionLevel_3
		{
			get { return "Neutral"; }
		}

		public static string FeedbackForm_SatisfactionLevel_4
		{
			get { return "Satisfied"; }
		}

		public static string FeedbackForm_SatisfactionLevel_5
		{
			get { return "Very satisfied"; }
		}

		public static string FeedbackForm_Success
		{
			get { return "Thank you for your feedback!"; }
		}

		public static string FixCmdText
		{
			get { return "Fix Problem"; }
		}

		public static string FixCmdToolTip
		{
			get { return "Ask the AI Assistant to fix the problem in the selected code"; }
		}

		/// <summary>
		/// One placeholder: string.Format with "user" gives "Hello, user!".
		/// </summary>
		public static string GreetingTextLine1
		{
			get { return "Hello, {0}!"; }
		}

		public static string GreetingTextLine2
		{
			get { return "How can I help you today?"; }
		}

		/// <summary>
		/// None of the four history file texts has a placeholder, so no file name or path can
		/// appear in them.
		/// </summary>
		public static string HistoryFileCorrupted
		{
			get { return "The chat history file was damaged. It has been set aside and a new one created."; }
		}

		public static string HistoryFileError
		{
			get { return "The chat history file cannot be opened."; }
		}

		public static string HistoryFileLocked
		{
			get { return "The chat history file is used by another program."; }
		}

		public static string HistoryFileUnauthorizedAccess
		{
			get { return "You have no access to the chat history file."; }
		}

		public static string LicenseInfoCommand
		{
			get { return "License Information"; }
		}

		public static string LicenseInfoViewExpirationDate
		{
			get { return "Expiration date:"; }
		}

		public static string LicenseInfoViewLicenseNumber
		{
			get { return "License number:"; }
		}

		public static string LicenseInfoViewLicensedTo
		{
			get { return "Licensed to:"; }
		}

		/// <summary>
		/// For string.Format the % sign is plain text and only braces are special, so formatting
		/// with 75 gives "75% of tokens left".
		/// </summary>
		public static string LicenseInfoViewTokenBalance
		{
			get { return "{0}% of tokens left"; }
		}

		/// <summary>
		/// Two placeholders, so two arguments are needed: 3 and "days" give "Tokens renew in 3
		/// days". With only one argument, string.Format throws FormatException.
		/// </summary>
		public static string LicenseInfoViewTokenBalanceExpiration
		{
			get { return "Tokens renew in {0} {1}"; }
		}

		public static string LicenseTypeSubscription
		{
			get { return "Subscription"; }
		}

		public static string LicenseTypeTrial
		{
			get { return "Trial"; }
		}

		public static string LoginViewDiscoverAllFeatures
		{
			get { return "Discover all features"; }
		}

		public static string LoginViewErrorAnalysis
		{
			get { return "Error analysis"; }
		}

		public static string LoginViewErrorAnalysisDescription
		{
			get { return "Find out why a query fails and how to fix it."; }
		}

		public static string LoginViewGetProButton
		{
			get { return "Get AI Assistant"; }
		}

		public static string LoginViewLanguageToSql
		{
			get { return "Plain language to SQL"; }
		}

		public static string LoginViewLanguageToSqlDescription
		{
			get { return "Describe what you need and get the SQL for it."; }
		}

		public static string LoginViewSchemaAware
		{
			get { return "Schema-aware answers"; }
		}

		public static string LoginViewSchemaAwareDescription
		{
			get { return "Attach a database and get answers that use its tables and columns."; }
		}

		/// <summary>
		/// Same text as SignInCommandText, but a separate property.
		/// </summary>
		public static string LoginViewSignInButton
		{
			get { return "Sign In"; }
		}

		public static string LoginViewSqlTroubleshooting
		{
			get { return "SQL troubleshooting"; }
		}

		public static string LoginViewSqlTroubleshootingDescription
		{
			get { return "Explain, optimize and fix your queries."; }
		}

		public static string MenuPopupAiAssistantText
		{
			get { return "AI Assistant"; }
		}

		public static string MessageGeneratingAnswer
		{
			get { return "Generating the answer..."; }
		}

		public static string MessageLengthStatus
		{
			get { return "The answer was cut off: it reached the length limit."; }
		}

		/// <summary>
		/// With "sales" this reads "Loading the metadata of sales..." and ends in three periods,
		/// not an ellipsis character.
		/// </summary>
		public static string MetadataLoading
		{
			get { return "Loading the metadata of {0}..."; }
		}

		public static string MetadataLoadingError
		{
			get { return "The database metadata could not be loaded."; }
		}

		/// <summary>
		/// One placeholder: "sales" gives "The metadata of sales is loaded."
		/// </summary>
		public static string MetadataReady
		{
			get { return "The metadata of {0} is loaded."; }
		}

		public static string MetadataRequiredMessage
		{
			get { return "Attach a database to get answers about its objects."; }
		}

		public static string ModerationMessage
		{
			get { return "Your message breaks the usage policy and was not sent to the AI Assistant."; }
		}

		public static string NewChatName
		{
			get { return "New Chat"; }
		}

		public static string NoConnectionsStatus
		{
			get { return "No connections"; }
		}

		public static string NoObjectsStatus
		{
			get { return "No objects"; }
		}

		public static string OpenChatWindowText
		{
			get { return "AI Assistant Chat"; }
		}

		public static string OptimizeCmdText
		{
			get { return "Optimize Code"; }
		}

		public static string OptimizeCmdToolTip
		{
			get { return "Ask the AI Assistant to optimize the selected code"; }
		}

		/// <summary>
		/// No placeholder, so unlike PromptExplainError this text needs no formatting; the same
		/// holds for PromptFix and PromptOptimize.
		/// </summary>
		public static string PromptExplain
		{
			get { return "Explain what this SQL code does, step by step."; }
		}

		/// <summary>
		/// The \r\n escape puts the filled-in text on its own line after the colon.
		/// </summary>
		public static string PromptExplainError
		{
			get { return "Explain the cause of this error and how to fix it:\r\n{0}"; }
		}

		/// <summary>
		/// Wraps {0} in a code block fenced with ```sql, using CRLF breaks. "SELECT 1" gives four
		/// lines: the sentence, ```sql, SELECT 1 and ```. Braces inside the argument are not parsed
		/// as placeholders.
		/// </summary>
		public static string PromptExplainStatementError
		{
			get { return "This statement fails:\r\n```sql\r\n{0}\r\n```"; }
		}

		public static string PromptFix
		{
			get { return "Find and fix the problems in this SQL code."; }
		}

		public static string PromptOptimize
		{
			get { return "Optimize this SQL code for performance and explain the changes."; }
		}

		public static string RenewNowButton
		{
			get { return "Renew Now"; }
		}

		public static string SelectLicenseViewActive
		{
			get { return "Active"; }
		}

		public static string SelectLicenseViewExpired
		{
			get { return "Expired"; }
		}

		public static string SelectLicenseViewTitle
		{
			get { return "Select a license"; }
		}

		public static string SendButtonToolTip
		{
			get { return "Send"; }
		}

		public static string SendFeedbackCommandText
		{
			get { return "Send Feedback"; }
		}

		public static string SendToCmdText
		{
			get { return "Send to AI Assistant"; }
		}

		public static string SendToCmdToolTip
		{
			get { return "Send the selected code to the AI Assistant chat"; }
		}

		public static string ServiceErrorMessage
		{
			get { return "The AI Assistant service returned an error. Try again later."; }
		}

		/// <summary>
		/// The \" escapes put quotes around {0}: "New Chat" gives Delete the chat "New Chat"?
		/// </summary>
		public static string SessionsListViewDeleteChatQuestion
		{
			get { return "Delete the chat \"{0}\"?"; }
		}

		public static string SessionsListViewNoChats
		{
			get { return "No chats yet"; }
		}

		public static string SessionsViewPrevious30Days
		{
			get { return "Previous 30 days"; }
		}

		public static string SessionsViewTodayGroup
		{
			get { return "Today"; }
		}

		public static string SessionsViewYesterdayGroup
		{
			get { return "Yesterday"; }
		}

		public static string SignInCommandText
		{
			get { return "Sign In"; }
		}

		public static string StopButtonToolTip
		{
			get { return "Stop"; }
		}

		public static string SuccessfulLoginStatus
		{
			get { return "Signed in."; }
		}

		public static string TermsOfServiceViewAgree
		{
			get { return "I agree to the Terms of Service"; }
		}

		public static string TermsOfServiceViewBack
		{
			get { return "Back"; }
		}

		public static string TermsOfServiceViewConfirmText
		{
			get { return "Your questions and the metadata of attached databases are sent to the AI Assistant service to produce answers."; }
		}

		public static string TermsOfServiceViewContinue
		{
			get { return "Continue"; }
		}

		public static string TermsOfServiceViewStartTrial
		{
			get { return "Start Trial"; }
		}

		public static string TermsOfServiceViewTitle
		{
			get { return "Terms of Service"; }
		}

		public static string TokenExceededStatus
		{
			get { return "You have used all tokens of your license."; }
		}

		public static string TokenQuerySentMessage
		{
			get { return "Your request for more tokens has been sent."; }
		}

		/// <summary>
		/// As in LicenseInfoViewTokenBalance, {0} is followed by a plain % sign; 90 gives "You have
		/// used 90% of your tokens."
		/// </summary>
		public static string TokenQuotaNearLimit
		{
			get { return "You have used {0}% of your tokens."; }
		}

		/// <summary>
		/// TrialDay and TrialDays are the singular and plural words as separate properties; neither
		/// property picks between them.
		/// </summary>
		public static string TrialDay
		{
			get { return "day"; }
		}

		public static string TrialDays
		{
			get { return "days"; }
		}

		/// <summary>
		/// Starts with a space, and TrialTextStart ends with one, so TrialTextStart + "3 " +
		/// TrialDays + TrialTextEnd reads "You have 3 days left in your trial."
		/// </summary>
		public static string TrialTextEnd
		{
			get { return " left in your trial."; }
		}

		public static string TrialTextStart
		{
			get { return "You have "; }
		}

		public static string WebSearchProgress
		{
			get { return "Searching the web..."; }
		}

		/// <summary>
		/// Returns "Web search", the same text as FeedbackForm_Feature_6, but as a separate
		/// property.
		/// </summary>
		public static string WebSearchText
		{
			get { return "Web search"; }
		}
	}
}
