/* Stand-in for GSK's paths and strokes (see gsk.h): gsk_path_parse checks SVG path data, its
 * commands and their argument counts, and keeps the text in a reference-counted boxed path; a
 * stroke keeps its line width. Nothing is drawn. */
#include <string.h>
#include "gsk.h"

struct _GskPath
{
  gint ref_count;
  char *data;
};

G_DEFINE_BOXED_TYPE (GskPath, gsk_path, gsk_path_ref, gsk_path_unref)

GskPath *
gsk_path_ref (GskPath *self)
{
  g_atomic_int_inc (&self->ref_count);
  return self;
}

void
gsk_path_unref (GskPath *self)
{
  if (!g_atomic_int_dec_and_test (&self->ref_count))
    return;
  g_free (self->data);
  g_free (self);
}

static const char *
skip_separators (const char *s)
{
  while (g_ascii_isspace (*s) || *s == ',')
    s++;
  return s;
}

static gboolean
read_number (const char **s)
{
  const char *p = skip_separators (*s);
  char *end;

  if (!g_ascii_isdigit (*p) && *p != '-' && *p != '+' && *p != '.')
    return FALSE;
  g_ascii_strtod (p, &end);
  if (end == p)
    return FALSE;
  *s = end;
  return TRUE;
}

/* The number of arguments a command takes, or -1 for a letter that is no command. */
static int
command_arguments (char command)
{
  const char *commands = "MLHVCSQTAZ";
  const int arguments[] = { 2, 2, 1, 1, 6, 4, 4, 2, 7, 0 };
  const char *found = command ? strchr (commands, g_ascii_toupper (command)) : NULL;

  return found ? arguments[found - commands] : -1;
}

/* NULL when the text is no SVG path: the first command must be a move, every command needs its
 * full groups of arguments, and only a command may follow a close. */
GskPath *
gsk_path_parse (const char *string)
{
  const char *s = string;
  char command = 0;
  GskPath *self;

  for (s = skip_separators (s); *s; s = skip_separators (s))
    {
      if (g_ascii_isalpha (*s))
        {
          if (command_arguments (*s) < 0 || (!command && g_ascii_toupper (*s) != 'M'))
            return NULL;
          command = *s++;
          if (command_arguments (command) == 0)
            continue;
        }
      else if (command_arguments (command) <= 0)
        return NULL;

      for (int i = 0; i < command_arguments (command); i++)
        if (!read_number (&s))
          return NULL;
    }

  self = g_new0 (GskPath, 1);
  self->ref_count = 1;
  self->data = g_strdup (string);
  return self;
}

typedef struct
{
  float line_width;
} GskStroke;

GskStroke *
gsk_stroke_new (float line_width)
{
  GskStroke *self = g_new0 (GskStroke, 1);
  self->line_width = line_width;
  return self;
}

void gsk_stroke_free (GskStroke *self) { g_free (self); }

gboolean
gsk_stroke_equal (gconstpointer stroke1, gconstpointer stroke2)
{
  return ((const GskStroke *) stroke1)->line_width == ((const GskStroke *) stroke2)->line_width;
}
