/* Stand-in for GSK's transforms (see gsk.h): gsk_transform_parse checks the function list that a
 * transform prints and keeps the text in a reference-counted transform. Nothing is computed. */
#include <string.h>
#include "gsk.h"

typedef struct
{
  gint ref_count;
  char *text;
} GskTransform;

static const struct { const char *name; int min, max; } functions[] = {
  { "matrix", 6, 6 }, { "matrix3d", 16, 16 }, { "translate", 1, 2 }, { "translate3d", 3, 3 },
  { "rotate", 1, 1 }, { "rotate3d", 4, 4 }, { "scale", 1, 2 }, { "scale3d", 3, 3 },
  { "skew", 1, 2 }, { "skewX", 1, 1 }, { "skewY", 1, 1 }, { "perspective", 1, 1 },
};

static GskTransform *
gsk_transform_ref (GskTransform *self)
{
  g_atomic_int_inc (&self->ref_count);
  return self;
}

void
gsk_transform_unref (GskTransform *self)
{
  if (!g_atomic_int_dec_and_test (&self->ref_count))
    return;
  g_free (self->text);
  g_free (self);
}

G_DEFINE_BOXED_TYPE (GskTransform, gsk_transform, gsk_transform_ref, gsk_transform_unref)

static const char *
skip_spaces (const char *s)
{
  while (g_ascii_isspace (*s))
    s++;
  return s;
}

/* Reads "name(n, n, ...)" and checks the name and its argument count. */
static gboolean
read_function (const char **string)
{
  const char *s = *string, *name = s;
  int count = 0;
  gsize length;

  while (g_ascii_isalnum (*s))
    s++;
  length = s - name;
  s = skip_spaces (s);
  if (*s++ != '(')
    return FALSE;
  for (s = skip_spaces (s); *s != ')'; count++)
    {
      char *end;

      if (count > 0 && *s++ != ',')
        return FALSE;
      s = skip_spaces (s);
      g_ascii_strtod (s, &end);
      if (end == s)
        return FALSE;
      s = skip_spaces (end);
    }
  *string = s + 1;

  for (guint i = 0; i < G_N_ELEMENTS (functions); i++)
    if (strlen (functions[i].name) == length && strncmp (functions[i].name, name, length) == 0)
      return count >= functions[i].min && count <= functions[i].max;
  return FALSE;
}

/* An empty string or "none" is the identity: TRUE with a NULL transform. */
gboolean
gsk_transform_parse (const char *string, GskTransform **out_transform)
{
  const char *s = skip_spaces (string);

  *out_transform = NULL;
  if (*s == '\0' || (strncmp (s, "none", 4) == 0 && *skip_spaces (s + 4) == '\0'))
    return TRUE;
  for (; *s; s = skip_spaces (s))
    if (!read_function (&s))
      return FALSE;

  *out_transform = g_new0 (GskTransform, 1);
  (*out_transform)->ref_count = 1;
  (*out_transform)->text = g_strdup (string);
  return TRUE;
}
