/// <summary>
/// The user's acceptance of the terms, sent with a login or registration.
/// </summary>
public class UserPolicy
{
	public bool TermsAndConditions;
	public bool PrivacyPolicy;
}
