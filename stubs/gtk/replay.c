/* Stand-in for GSK's render replay (see gsk.h): a reference-counted boxed struct that holds the
 * node, font and texture filters and walks a node tree through them. */
#include "gsk.h"

typedef struct _GskRenderReplay GskRenderReplay;
typedef GskRenderNode *(*GskRenderReplayNodeFilter) (GskRenderReplay *replay, GskRenderNode *node, gpointer user_data);
typedef GObject *(*GskRenderReplayObjectFilter) (GskRenderReplay *replay, GObject *object, gpointer user_data);

typedef struct
{
  gpointer func;
  gpointer user_data;
  GDestroyNotify user_destroy;
} Filter;

struct _GskRenderReplay
{
  gint ref_count;
  Filter node_filter;
  Filter font_filter;
  Filter texture_filter;
};

GskRenderNode *gsk_render_replay_default (GskRenderReplay *self, GskRenderNode *node);

static GskRenderReplay *
gsk_render_replay_copy (GskRenderReplay *self)
{
  g_atomic_int_inc (&self->ref_count);
  return self;
}

static void
filter_set (Filter *filter, gpointer func, gpointer user_data, GDestroyNotify user_destroy)
{
  if (filter->user_destroy)
    filter->user_destroy (filter->user_data);
  filter->func = func;
  filter->user_data = user_data;
  filter->user_destroy = user_destroy;
}

void
gsk_render_replay_free (GskRenderReplay *self)
{
  if (!g_atomic_int_dec_and_test (&self->ref_count))
    return;
  filter_set (&self->node_filter, NULL, NULL, NULL);
  filter_set (&self->font_filter, NULL, NULL, NULL);
  filter_set (&self->texture_filter, NULL, NULL, NULL);
  g_free (self);
}

G_DEFINE_BOXED_TYPE (GskRenderReplay, gsk_render_replay, gsk_render_replay_copy, gsk_render_replay_free)

GskRenderReplay *
gsk_render_replay_new (void)
{
  GskRenderReplay *self = g_new0 (GskRenderReplay, 1);
  self->ref_count = 1;
  return self;
}

void
gsk_render_replay_set_node_filter (GskRenderReplay *self, GskRenderReplayNodeFilter filter,
                                   gpointer user_data, GDestroyNotify user_destroy)
{
  filter_set (&self->node_filter, filter, user_data, user_destroy);
}

void
gsk_render_replay_set_font_filter (GskRenderReplay *self, GskRenderReplayObjectFilter filter,
                                   gpointer user_data, GDestroyNotify user_destroy)
{
  filter_set (&self->font_filter, filter, user_data, user_destroy);
}

void
gsk_render_replay_set_texture_filter (GskRenderReplay *self, GskRenderReplayObjectFilter filter,
                                      gpointer user_data, GDestroyNotify user_destroy)
{
  filter_set (&self->texture_filter, filter, user_data, user_destroy);
}

GskRenderNode *
gsk_render_replay_filter_node (GskRenderReplay *self, GskRenderNode *node)
{
  if (self->node_filter.func)
    return ((GskRenderReplayNodeFilter) self->node_filter.func) (self, node, self->node_filter.user_data);
  return gsk_render_replay_default (self, node);
}

/* Filters each child. A container drops children filtered to NULL; any other node becomes NULL
 * when a child does. A node whose children all stay the same is returned with a new reference,
 * else a node of the same kind is made over the new children. */
GskRenderNode *
gsk_render_replay_default (GskRenderReplay *self, GskRenderNode *node)
{
  GskRenderNode **children = g_new (GskRenderNode *, node->n_children);
  gboolean container = G_TYPE_CHECK_INSTANCE_TYPE (node, gsk_container_node_get_type ());
  gboolean changed = FALSE, lost = FALSE;
  GskRenderNode *result;
  guint n = 0;

  for (guint i = 0; i < node->n_children; i++)
    {
      GskRenderNode *child = gsk_render_replay_filter_node (self, node->children[i]);

      changed |= child != node->children[i];
      if (child)
        children[n++] = child;
      else
        lost |= !container;
    }

  if (lost)
    result = NULL;
  else if (changed)
    result = gsk_render_node_new_like (node, children, n);
  else
    result = g_object_ref (node);

  for (guint i = 0; i < n; i++)
    g_object_unref (children[i]);
  g_free (children);
  return result;
}

static GObject *
filter_object (GskRenderReplay *self, Filter *filter, GObject *object)
{
  if (filter->func)
    return ((GskRenderReplayObjectFilter) filter->func) (self, object, filter->user_data);
  return g_object_ref (object);
}

GObject *
gsk_render_replay_filter_font (GskRenderReplay *self, GObject *font)
{
  return filter_object (self, &self->font_filter, font);
}

GObject *
gsk_render_replay_filter_texture (GskRenderReplay *self, GObject *texture)
{
  return filter_object (self, &self->texture_filter, texture);
}
