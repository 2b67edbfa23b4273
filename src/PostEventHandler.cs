/// <summary>
/// Called with the result of a message post.
/// </summary>
public delegate void PostEventHandler(MessageBoardPostResult result);
