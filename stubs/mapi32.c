/*
 * MAPI32.DLL stand-in: the mail client that Simple MAPI talks to is not on these machines.
 * This small mail drop keeps each message as a file in an outbox folder instead of sending it.
 * Outbox: $MAPI_OUTBOX, else ~/MapiOutbox. Each message is msg-<time>-<n>.txt (To, Cc, Subject,
 * a blank line, the body), its attachments copied into the folder msg-<time>-<n>.files.
 * It has no window: a message sent with MAPI_DIALOG is written as handed in, and one with no
 * recipient and no MAPI_DIALOG is refused, as Simple MAPI does.
 * The address book is addressbook.txt in the outbox: one "Name <address>" a line.
 * Built by Mailer.csproj as MAPI32.DLL beside Mailer.dll, where Mono looks for it.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <time.h>
#include <sys/stat.h>

#define SUCCESS_SUCCESS 0
#define MAPI_USER_ABORT 1
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define MAPI_E_UNKNOWN_RECIPIENT 14
#define MAPI_E_INVALID_SESSION 19
#define MAPI_CC 2
#define MAPI_DIALOG 0x8

typedef struct { uint32_t reserved, recipClass; char *name, *address; uint32_t eIDSize; void *entryID; } MapiRecipDesc;
typedef struct { uint32_t reserved, flags; int32_t position; char *path, *name; void *type; } MapiFileDesc;
typedef struct {
	uint32_t reserved; char *subject, *noteText, *messageType, *dateReceived, *conversationID;
	uint32_t flags; MapiRecipDesc *originator; uint32_t recipCount; MapiRecipDesc *recips;
	uint32_t fileCount; MapiFileDesc *files;
} MapiMessage;

static uintptr_t next_session = 1;
static int message_count = 0;

static void outbox(char *buf, size_t len)
{
	const char *dir = getenv("MAPI_OUTBOX");
	if (dir && *dir) snprintf(buf, len, "%s", dir);
	else snprintf(buf, len, "%s/MapiOutbox", getenv("HOME") ? getenv("HOME") : ".");
	mkdir(buf, 0755);
}

static int copy_file(const char *from, const char *to)
{
	char block[65536];
	size_t n;
	FILE *in = fopen(from, "rb"), *out;
	if (!in) return -1;
	out = fopen(to, "wb");
	if (!out) { fclose(in); return -1; }
	while ((n = fread(block, 1, sizeof block, in)) > 0) fwrite(block, 1, n, out);
	fclose(in);
	fclose(out);
	return 0;
}

uint32_t MAPILogon(uintptr_t ui, char *profile, char *password, uint32_t flags, uint32_t reserved, uintptr_t *session)
{
	*session = next_session++;
	return SUCCESS_SUCCESS;
}

uint32_t MAPILogoff(uintptr_t session, uintptr_t ui, uint32_t flags, uint32_t reserved)
{
	return SUCCESS_SUCCESS;
}

uint32_t MAPISendMail(uintptr_t session, uintptr_t ui, MapiMessage *msg, uint32_t flags, uint32_t reserved)
{
	char dir[4096], name[4600], files[4600], target[9300];
	uint32_t i;
	FILE *f;
	if (!msg) return MAPI_E_FAILURE;
	if (msg->recipCount == 0 && !(flags & MAPI_DIALOG)) return MAPI_E_UNKNOWN_RECIPIENT;
	for (i = 0; i < msg->fileCount; i++) {
		f = fopen(msg->files[i].path, "rb");
		if (!f) return MAPI_E_ATTACHMENT_NOT_FOUND;
		fclose(f);
	}
	outbox(dir, sizeof dir);
	snprintf(name, sizeof name, "%s/msg-%ld-%d.txt", dir, (long)time(NULL), ++message_count);
	snprintf(files, sizeof files, "%s/msg-%ld-%d.files", dir, (long)time(NULL), message_count);
	f = fopen(name, "w");
	if (!f) return MAPI_E_FAILURE;
	for (i = 0; i < msg->recipCount; i++)
		fprintf(f, "%s: %s <%s>\n", msg->recips[i].recipClass == MAPI_CC ? "Cc" : "To",
			msg->recips[i].name ? msg->recips[i].name : "", msg->recips[i].address ? msg->recips[i].address : "");
	fprintf(f, "Subject: %s\n", msg->subject ? msg->subject : "");
	for (i = 0; i < msg->fileCount; i++)
		fprintf(f, "Attachment: %s\n", msg->files[i].name ? msg->files[i].name : msg->files[i].path);
	fprintf(f, "\n%s\n", msg->noteText ? msg->noteText : "");
	fclose(f);
	if (msg->fileCount > 0) mkdir(files, 0755);
	for (i = 0; i < msg->fileCount; i++) {
		const char *base = strrchr(msg->files[i].path, '/');
		snprintf(target, sizeof target, "%s/%s", files, msg->files[i].name ? msg->files[i].name : (base ? base + 1 : msg->files[i].path));
		if (copy_file(msg->files[i].path, target) != 0) return MAPI_E_FAILURE;
	}
	return SUCCESS_SUCCESS;
}

uint32_t MAPIAddress(uintptr_t session, uintptr_t ui, char *caption, uint32_t editFields, char *labels,
	uint32_t recipCount, MapiRecipDesc *recips, uint32_t flags, uint32_t reserved,
	uint32_t *newCount, MapiRecipDesc **newRecips)
{
	char dir[4096], path[4200], line[1024];
	MapiRecipDesc *list = NULL;
	uint32_t count = 0;
	FILE *f;
	*newCount = 0;
	*newRecips = NULL;
	outbox(dir, sizeof dir);
	snprintf(path, sizeof path, "%s/addressbook.txt", dir);
	f = fopen(path, "r");
	if (!f) return MAPI_USER_ABORT;
	while (fgets(line, sizeof line, f)) {
		char *open = strchr(line, '<'), *close = open ? strchr(open, '>') : NULL, *end;
		if (!open || !close) continue;
		*close = '\0';
		end = open;
		while (end > line && (end[-1] == ' ' || end[-1] == '\t')) end--;
		*end = '\0';
		list = realloc(list, (count + 1) * sizeof *list);
		memset(&list[count], 0, sizeof *list);
		list[count].recipClass = 1;
		list[count].address = strdup(open + 1);
		list[count].name = strdup(*line ? line : open + 1);
		count++;
	}
	fclose(f);
	if (count == 0) return MAPI_USER_ABORT;
	/* One block holds the array and its strings, so that MAPIFreeBuffer frees it all. */
	{
		size_t size = count * sizeof *list;
		uint32_t i;
		char *text;
		MapiRecipDesc *block;
		for (i = 0; i < count; i++) size += strlen(list[i].name) + strlen(list[i].address) + 2;
		block = malloc(size);
		text = (char *)(block + count);
		for (i = 0; i < count; i++) {
			block[i] = list[i];
			block[i].name = strcpy(text, list[i].name); text += strlen(text) + 1;
			block[i].address = strcpy(text, list[i].address); text += strlen(text) + 1;
			free(list[i].name);
			free(list[i].address);
		}
		free(list);
		*newCount = count;
		*newRecips = block;
	}
	return SUCCESS_SUCCESS;
}

uint32_t MAPIFreeBuffer(void *buffer)
{
	free(buffer);
	return SUCCESS_SUCCESS;
}
