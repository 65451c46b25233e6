/* Stand-in for GSK's render nodes (see gsk.h): each kind is a GType subclass of the abstract
 * GskRenderNode GObject. Constructors copy the structs they are given and take a reference on
 * child nodes and paths (transfers are copied); getters return the stored values, borrowed. */
#include <math.h>
#include <string.h>
#include "gsk.h"

typedef struct { GObjectClass parent_class; } GskRenderNodeClass;

G_DEFINE_ABSTRACT_TYPE (GskRenderNode, gsk_render_node, G_TYPE_OBJECT)

static void
gsk_render_node_finalize (GObject *object)
{
  GskRenderNode *self = (GskRenderNode *) object;

  for (guint i = 0; i < self->n_children; i++)
    g_object_unref (self->children[i]);
  g_free (self->children);
  g_free (self->message);
  if (self->path)
    gsk_path_unref (self->path);
  for (guint i = 0; i < 4; i++)
    if (self->transfers[i])
      gsk_component_transfer_free (self->transfers[i]);
  g_free (self->stops);

  G_OBJECT_CLASS (gsk_render_node_parent_class)->finalize (object);
}

static void
gsk_render_node_class_init (GskRenderNodeClass *klass)
{
  G_OBJECT_CLASS (klass)->finalize = gsk_render_node_finalize;
}

static void gsk_render_node_init (GskRenderNode *self) { }

#define GSK_TYPE_RENDER_NODE (gsk_render_node_get_type ())

#define NODE_TYPE(Name, name) \
  typedef GskRenderNode Name; \
  typedef GskRenderNodeClass Name##Class; \
  G_DEFINE_TYPE (Name, name, GSK_TYPE_RENDER_NODE) \
  static void name##_class_init (Name##Class *klass) { } \
  static void name##_init (Name *self) { }

NODE_TYPE (GskClipNode, gsk_clip_node)
NODE_TYPE (GskColorNode, gsk_color_node)
NODE_TYPE (GskColorMatrixNode, gsk_color_matrix_node)
NODE_TYPE (GskConicGradientNode, gsk_conic_gradient_node)
NODE_TYPE (GskContainerNode, gsk_container_node)
NODE_TYPE (GskCrossFadeNode, gsk_cross_fade_node)
NODE_TYPE (GskDebugNode, gsk_debug_node)
NODE_TYPE (GskFillNode, gsk_fill_node)
NODE_TYPE (GskComponentTransferNode, gsk_component_transfer_node)
NODE_TYPE (GskCompositeNode, gsk_composite_node)
NODE_TYPE (GskCopyNode, gsk_copy_node)
NODE_TYPE (GskIsolationNode, gsk_isolation_node)
NODE_TYPE (GskPasteNode, gsk_paste_node)

static GskRenderNode *
node_new (GType type, GskRenderNode **children, guint n_children)
{
  GskRenderNode *self = g_object_new (type, NULL);

  self->children = g_new (GskRenderNode *, n_children);
  self->n_children = n_children;
  for (guint i = 0; i < n_children; i++)
    self->children[i] = g_object_ref (children[i]);
  return self;
}

/* A node of the same kind and values as node, over other children. */
GskRenderNode *
gsk_render_node_new_like (GskRenderNode *node, GskRenderNode **children, guint n_children)
{
  GskRenderNode *self = node_new (G_OBJECT_TYPE (node), children, n_children);

  self->rect = node->rect;
  self->color = node->color;
  self->point = node->point;
  memcpy (self->matrix, node->matrix, sizeof self->matrix);
  memcpy (self->vec4, node->vec4, sizeof self->vec4);
  self->number = node->number;
  self->size = node->size;
  self->flags = node->flags;
  self->message = g_strdup (node->message);
  self->path = node->path ? gsk_path_ref (node->path) : NULL;
  for (guint i = 0; i < 4; i++)
    self->transfers[i] = node->transfers[i] ? gsk_component_transfer_copy (node->transfers[i]) : NULL;
  self->stops = g_memdup2 (node->stops, node->n_stops * sizeof (ColorStop));
  self->n_stops = node->n_stops;
  return self;
}

GskRenderNode *
gsk_clip_node_new (GskRenderNode *child, const Rect *clip)
{
  GskRenderNode *self = node_new (gsk_clip_node_get_type (), &child, 1);
  self->rect = *clip;
  return self;
}

GskRenderNode *gsk_clip_node_get_child (GskRenderNode *node) { return node->children[0]; }
const Rect *gsk_clip_node_get_clip (GskRenderNode *node) { return &node->rect; }

GskRenderNode *
gsk_color_node_new (const RGBA *rgba, const Rect *bounds)
{
  GskRenderNode *self = node_new (gsk_color_node_get_type (), NULL, 0);
  self->color = *rgba;
  self->rect = *bounds;
  return self;
}

const RGBA *gsk_color_node_get_color (GskRenderNode *node) { return &node->color; }

GskRenderNode *
gsk_color_matrix_node_new (GskRenderNode *child, const float *color_matrix, const float *color_offset)
{
  GskRenderNode *self = node_new (gsk_color_matrix_node_get_type (), &child, 1);
  memcpy (self->matrix, color_matrix, sizeof self->matrix);
  memcpy (self->vec4, color_offset, sizeof self->vec4);
  return self;
}

GskRenderNode *gsk_color_matrix_node_get_child (GskRenderNode *node) { return node->children[0]; }
const float *gsk_color_matrix_node_get_color_matrix (GskRenderNode *node) { return node->matrix; }
const float *gsk_color_matrix_node_get_color_offset (GskRenderNode *node) { return node->vec4; }

GskRenderNode *
gsk_conic_gradient_node_new (const Rect *bounds, const Point *center, float rotation,
                             const ColorStop *color_stops, gsize n_color_stops)
{
  GskRenderNode *self = node_new (gsk_conic_gradient_node_get_type (), NULL, 0);
  self->rect = *bounds;
  self->point = *center;
  self->number = rotation;
  self->stops = g_memdup2 (color_stops, n_color_stops * sizeof (ColorStop));
  self->n_stops = n_color_stops;
  return self;
}

const Point *gsk_conic_gradient_node_get_center (GskRenderNode *node) { return &node->point; }
float gsk_conic_gradient_node_get_rotation (GskRenderNode *node) { return node->number; }
gsize gsk_conic_gradient_node_get_n_color_stops (GskRenderNode *node) { return node->n_stops; }

/* In radians in [0, 2 PI], from the top and clockwise: 90 degrees less the rotation. */
float
gsk_conic_gradient_node_get_angle (GskRenderNode *node)
{
  float angle = fmodf ((90.f - node->number) * G_PI / 180.f, 2 * G_PI);
  return angle < 0 ? angle + 2 * G_PI : angle;
}

const ColorStop *
gsk_conic_gradient_node_get_color_stops (GskRenderNode *node, gsize *n_stops)
{
  if (n_stops)
    *n_stops = node->n_stops;
  return node->stops;
}

GskRenderNode *
gsk_container_node_new (GskRenderNode **children, guint n_children)
{
  return node_new (gsk_container_node_get_type (), children, n_children);
}

GskRenderNode *gsk_container_node_get_child (GskRenderNode *node, guint idx) { return node->children[idx]; }
guint gsk_container_node_get_n_children (GskRenderNode *node) { return node->n_children; }

GskRenderNode *
gsk_cross_fade_node_new (GskRenderNode *start, GskRenderNode *end, float progress)
{
  GskRenderNode *children[] = { start, end };
  GskRenderNode *self = node_new (gsk_cross_fade_node_get_type (), children, 2);
  self->number = progress;
  return self;
}

GskRenderNode *gsk_cross_fade_node_get_start_child (GskRenderNode *node) { return node->children[0]; }
GskRenderNode *gsk_cross_fade_node_get_end_child (GskRenderNode *node) { return node->children[1]; }
float gsk_cross_fade_node_get_progress (GskRenderNode *node) { return node->number; }

GskRenderNode *
gsk_debug_node_new (GskRenderNode *child, const char *message)
{
  GskRenderNode *self = node_new (gsk_debug_node_get_type (), &child, 1);
  self->message = g_strdup (message);
  return self;
}

GskRenderNode *gsk_debug_node_get_child (GskRenderNode *node) { return node->children[0]; }
const char *gsk_debug_node_get_message (GskRenderNode *node) { return node->message; }

GskRenderNode *
gsk_fill_node_new (GskRenderNode *child, GskPath *path, guint fill_rule)
{
  GskRenderNode *self = node_new (gsk_fill_node_get_type (), &child, 1);
  self->path = gsk_path_ref (path);
  self->flags = fill_rule;
  return self;
}

GskRenderNode *gsk_fill_node_get_child (GskRenderNode *node) { return node->children[0]; }
GskPath *gsk_fill_node_get_path (GskRenderNode *node) { return node->path; }
guint gsk_fill_node_get_fill_rule (GskRenderNode *node) { return node->flags; }

GskRenderNode *
gsk_component_transfer_node_new (GskRenderNode *child, const GskComponentTransfer *r,
                                 const GskComponentTransfer *g, const GskComponentTransfer *b,
                                 const GskComponentTransfer *a)
{
  GskRenderNode *self = node_new (gsk_component_transfer_node_get_type (), &child, 1);
  self->transfers[0] = gsk_component_transfer_copy (r);
  self->transfers[1] = gsk_component_transfer_copy (g);
  self->transfers[2] = gsk_component_transfer_copy (b);
  self->transfers[3] = gsk_component_transfer_copy (a);
  return self;
}

GskRenderNode *gsk_component_transfer_node_get_child (GskRenderNode *node) { return node->children[0]; }

/* component is a GdkColorChannel: red, green, blue, alpha. */
const GskComponentTransfer *
gsk_component_transfer_node_get_transfer (GskRenderNode *node, guint component)
{
  return node->transfers[component];
}

GskRenderNode *
gsk_composite_node_new (GskRenderNode *child, GskRenderNode *mask, guint op)
{
  GskRenderNode *children[] = { child, mask };
  GskRenderNode *self = node_new (gsk_composite_node_get_type (), children, 2);
  self->flags = op;
  return self;
}

GskRenderNode *gsk_composite_node_get_child (GskRenderNode *node) { return node->children[0]; }
GskRenderNode *gsk_composite_node_get_mask (GskRenderNode *node) { return node->children[1]; }
guint gsk_composite_node_get_operator (GskRenderNode *node) { return node->flags; }

GskRenderNode *gsk_copy_node_new (GskRenderNode *child) { return node_new (gsk_copy_node_get_type (), &child, 1); }
GskRenderNode *gsk_copy_node_get_child (GskRenderNode *node) { return node->children[0]; }

GskRenderNode *
gsk_isolation_node_new (GskRenderNode *child, guint isolations)
{
  GskRenderNode *self = node_new (gsk_isolation_node_get_type (), &child, 1);
  self->flags = isolations;
  return self;
}

GskRenderNode *gsk_isolation_node_get_child (GskRenderNode *node) { return node->children[0]; }
guint gsk_isolation_node_get_isolations (GskRenderNode *node) { return node->flags; }

GskRenderNode *
gsk_paste_node_new (const Rect *bounds, gsize depth)
{
  GskRenderNode *self = node_new (gsk_paste_node_get_type (), NULL, 0);
  self->rect = *bounds;
  self->size = depth;
  return self;
}

gsize gsk_paste_node_get_depth (GskRenderNode *node) { return node->size; }

/* GValue helpers: a render node is an object type here. */
void gsk_value_set_render_node (GValue *value, GskRenderNode *node) { g_value_set_object (value, node); }
void gsk_value_take_render_node (GValue *value, GskRenderNode *node) { g_value_take_object (value, node); }
GskRenderNode *gsk_value_get_render_node (const GValue *value) { return g_value_get_object (value); }
GskRenderNode *gsk_value_dup_render_node (const GValue *value) { return g_value_dup_object (value); }

GQuark
gsk_serialization_error_quark (void)
{
  return g_quark_from_static_string ("gsk-serialization-error-quark");
}
