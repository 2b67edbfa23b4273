/*
 * Delegate type that delivers a downloaded message list with a UI item.
 */
using System.Collections.Generic;

public delegate void ConversationDownloadReadyEvent(List<Message> messages, UiItem item);
