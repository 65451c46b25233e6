/* Stand-in for GSK's component transfers (see gsk.h): a boxed struct that keeps its kind and
 * parameters. */
#include "gsk.h"

enum { IDENTITY, LEVELS, LINEAR, GAMMA, DISCRETE, TABLE };

struct _GskComponentTransfer
{
  int kind;
  float params[3];
  guint n;
  float *values;
};

G_DEFINE_BOXED_TYPE (GskComponentTransfer, gsk_component_transfer,
                     gsk_component_transfer_copy, gsk_component_transfer_free)

static GskComponentTransfer *
transfer_new (int kind, float a, float b, float c, guint n, const float *values)
{
  GskComponentTransfer *self = g_new0 (GskComponentTransfer, 1);

  self->kind = kind;
  self->params[0] = a;
  self->params[1] = b;
  self->params[2] = c;
  self->n = n;
  self->values = g_memdup2 (values, n * sizeof (float));
  return self;
}

GskComponentTransfer *gsk_component_transfer_new_identity (void) { return transfer_new (IDENTITY, 0, 0, 0, 0, NULL); }
GskComponentTransfer *gsk_component_transfer_new_levels (float n) { return transfer_new (LEVELS, n, 0, 0, 0, NULL); }
GskComponentTransfer *gsk_component_transfer_new_linear (float m, float b) { return transfer_new (LINEAR, m, b, 0, 0, NULL); }
GskComponentTransfer *gsk_component_transfer_new_gamma (float amp, float exp, float ofs) { return transfer_new (GAMMA, amp, exp, ofs, 0, NULL); }
GskComponentTransfer *gsk_component_transfer_new_discrete (guint n, const float *values) { return transfer_new (DISCRETE, 0, 0, 0, n, values); }
GskComponentTransfer *gsk_component_transfer_new_table (guint n, const float *values) { return transfer_new (TABLE, 0, 0, 0, n, values); }

GskComponentTransfer *
gsk_component_transfer_copy (const GskComponentTransfer *other)
{
  return transfer_new (other->kind, other->params[0], other->params[1], other->params[2], other->n, other->values);
}

void
gsk_component_transfer_free (GskComponentTransfer *self)
{
  g_free (self->values);
  g_free (self);
}

/* The same kind with equal parameters; lists of different length are never equal. */
gboolean
gsk_component_transfer_equal (const GskComponentTransfer *self, const GskComponentTransfer *other)
{
  if (self->kind != other->kind || self->n != other->n)
    return FALSE;
  for (guint i = 0; i < 3; i++)
    if (self->params[i] != other->params[i])
      return FALSE;
  for (guint i = 0; i < self->n; i++)
    if (self->values[i] != other->values[i])
      return FALSE;
  return TRUE;
}
