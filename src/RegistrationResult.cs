/// <summary>
/// The answer to a parent registration.
/// </summary>
public class RegistrationResult
{
	public MembershipUserStatus Status;
}
