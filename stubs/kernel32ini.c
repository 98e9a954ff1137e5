/* Stand-in for Windows' KERNEL32.DLL ini calls, GetPrivateProfileString and WritePrivateProfileString,
   to which src/App.config sends them under Mono. Sections and keys are found case-insensitively, and
   '\' in a path is a separator, as on Windows. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static FILE *open_ini(const char *file, const char *mode)
{
	char path[4096], *c;

	snprintf(path, sizeof path, "%s", file);
	for (c = path; *c; c++)
		if (*c == '\\')
			*c = '/';
	return fopen(path, mode);
}

/* Cuts the spaces around s, in place. */
static char *trim(char *s)
{
	char *e;

	while (isspace((unsigned char)*s))
		s++;
	e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1]))
		*--e = 0;
	return s;
}

/* The name of the section that line "[name]" opens, else NULL; line is cut up. */
static char *section_of(char *line)
{
	char *s = trim(line), *e = strchr(s, ']');

	if (*s != '[' || !e)
		return NULL;
	*e = 0;
	return trim(s + 1);
}

/* The value of line "key=value" where its key is key, else NULL; line is cut up. */
static char *value_of(char *line, const char *key)
{
	char *eq = strchr(line, '=');

	if (!eq)
		return NULL;
	*eq = 0;
	return strcasecmp(trim(line), key) == 0 ? trim(eq + 1) : NULL;
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def,
				     char *buffer, unsigned int size, const char *file)
{
	char line[4096], copy[4096], *name;
	const char *found = NULL;
	int in = 0;
	unsigned int n;
	FILE *f = open_ini(file, "r");

	while (f && !found && fgets(line, sizeof line, f)) {
		strcpy(copy, line);
		if ((name = section_of(copy)))
			in = strcasecmp(name, section) == 0;
		else if (in)
			found = value_of(line, key);
	}
	if (!found)
		found = def ? def : "";
	n = strlen(found) < size ? strlen(found) : size - 1;
	memcpy(buffer, found, n);
	buffer[n] = 0;
	if (f)
		fclose(f);
	return n;
}

unsigned int WritePrivateProfileString(const char *section, const char *key, const char *value,
				       const char *file)
{
	char line[4096], copy[4096], *name, *out = NULL;
	size_t len = 0;
	int in = 0, done = 0, ok;
	FILE *f = open_ini(file, "r"), *o = open_memstream(&out, &len);

	while (f && fgets(line, sizeof line, f)) {
		strcpy(copy, line);
		if ((name = section_of(copy))) {
			if (in && !done)
				done = fprintf(o, "%s=%s\n", key, value);
			in = strcasecmp(name, section) == 0;
		} else if (in && !done && value_of(strcpy(copy, line), key)) {
			done = fprintf(o, "%s=%s\n", key, value);
			continue;
		}
		fputs(line, o);
	}
	if (f)
		fclose(f);
	fflush(o);
	if (len && out[len - 1] != '\n')
		fputc('\n', o);
	if (!done && !in)
		fprintf(o, "[%s]\n", section);
	if (!done)
		fprintf(o, "%s=%s\n", key, value);
	fclose(o);

	f = open_ini(file, "w");
	ok = f && fwrite(out, 1, len, f) == len;
	if (f && fclose(f) != 0)
		ok = 0;
	free(out);
	return ok;
}
