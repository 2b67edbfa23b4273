/// <summary>
/// Status of a login or registration as the account service reports it.
/// </summary>
public enum MembershipUserStatus
{
	Success,
	InvalidUserName,
	InvalidPassword,
	InvalidEmail,
	DuplicateUserName,
	DuplicateEmail,
	UserNameInUse,
	UserRejected,
	InvalidChildBirthDate,
	ProviderError,
	AccountDeleted,
	PendingTermsAndConditions,
	NoSelection
}
