/*
 * Traces one streamline through each seed point in a caller-supplied list and hands the result to
 * a draw model. calculate chooses an Euler or Runge-Kutta builder from the integration mode,
 * passes the seed points to it in list order, and stores the builder in the draw model. render
 * then draws it. The seed list is kept by reference, so points the caller adds to it later are
 * used at the next calculate.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualC;
using Microsoft.Win32;

using FlowVis;
using FlowVis.Interfaces;
using FlowVis.DrawModels;
using FlowVis.Tools;

namespace FlowVis.Renderer
{
// interactive streamline class
public class InteractivStreamLineRenderer : FlowVis.Interfaces.IRenderer
{
  /// <summary>
  /// Colour mode values, forwarded unchanged by calculate to the builder, which colours each point
  /// by them.
  /// </summary>
  public const byte CONSTANT = 0;

  public const byte PRESSURE = 1;

  public const byte VORTICITY = 2;

  public const byte SPEED = 3;

  /// <summary>
  /// Integration mode values that decide which builder calculate creates.
  /// </summary>
  public const byte EULER = 0;

  public const byte RUNGEKUTTA = 1;

  private FlowVis.DrawModels.StreamLineDrawModel m_DrawModel;

  private FlowVis.Tools.StreamLines m_StreamLines;

  /// <summary>
  /// Seed list shared with the caller; calculate's foreach casts each element to
  /// System.Drawing.Point, so any other element type throws InvalidCastException.
  /// </summary>
  ArrayList m_SeedPoints;

  // Dataset
  private Dataset m_Dataset;

  private System.Drawing.Color m_HighColor;

  private System.Drawing.Color m_LowColor;

  private float m_ImageHeight;

  private float m_ImageWidth;

  private float m_StepSize;

  private byte m_StreamlineColorMode;

  private byte m_IntegrationMode;

  /// <summary>
  /// Like the grid renderer but without a grid size; the seed list decides where the lines start.
  /// </summary>
  public InteractivStreamLineRenderer(Color n_HighColor, Color n_LowColor, float n_ImageWidth, float n_ImageHeight, float n_StepSize, byte n_StreamlineColorMode, byte n_IntegrationMode, ArrayList n_SeedPoints, Dataset n_Dataset)
  {
    m_HighColor = new Color();
    m_LowColor = new Color();
    m_HighColor = n_HighColor;
    m_LowColor = n_LowColor;
    m_ImageWidth = n_ImageWidth;
    m_ImageHeight = n_ImageHeight;
    m_StepSize = n_StepSize;
    m_StreamlineColorMode = n_StreamlineColorMode;
    m_IntegrationMode = n_IntegrationMode;
    m_Dataset = n_Dataset;
    m_DrawModel = new StreamLineDrawModel();
    m_SeedPoints = n_SeedPoints;
    m_StreamLines = null;
  }

  /// <summary>
  /// Sets only the colours and the draw model; the seed list and the dataset can only come from the
  /// other constructor.
  /// </summary>
  public InteractivStreamLineRenderer()
  {
    m_HighColor = new Color();
    m_LowColor = new Color();
    m_DrawModel = new StreamLineDrawModel();
  }

  /// <summary>
  /// One streamline through each seed point clicked into the canvas (window pixels, which are the
  /// image coordinates; the streamline classes turn them into grid coordinates).
  /// </summary>
  public virtual void calculate()
  {
    float[] vStart = null;
    // Any IntegrationMode other than EULER or RUNGEKUTTA creates no new builder.
    if (m_IntegrationMode == EULER)
    {
      m_StreamLines = new FlowVis.Tools.EulerStreamLines(m_Dataset, m_StepSize, m_ImageWidth, m_ImageHeight, m_HighColor, m_LowColor, 0.0f, 0.0f, m_StreamlineColorMode);
    }
    else if (m_IntegrationMode == RUNGEKUTTA)
    {
      m_StreamLines = new FlowVis.Tools.RungeKuttaStreamLines(m_Dataset, m_StepSize, m_ImageWidth, m_ImageHeight, m_HighColor, m_LowColor, 0.0f, 0.0f, m_StreamlineColorMode);
    }

    // An empty list traces nothing, and the draw model then receives a builder with no lines.
    foreach (Point p in m_SeedPoints)
    {
      // vStart[2] is never written, so the third coordinate keeps the array's zero default.
      vStart = new float[Module.POINT_COORDS];
      vStart[0] = p.X;
      vStart[1] = p.Y;
      // The unchecked form, so lines from nearby clicks may overlap.
      m_StreamLines.createRandomStreamline(vStart);
    }

    // set draw model
    m_DrawModel.SLines = m_StreamLines;
  }

  /// <summary>
  /// Draws the streamlines calculate has handed to the draw model.
  /// </summary>
  public virtual void render()
  {
    // start render process
    m_DrawModel.draw();
  }

  public System.Drawing.Color HighColor { get { return m_HighColor; } set { m_HighColor = value; } }

  public System.Drawing.Color LowColor { get { return m_LowColor; } set { m_LowColor = value; } }

  public float ImageWidth { get { return m_ImageWidth; } set { m_ImageWidth = value; } }

  public float ImageHeight { get { return m_ImageHeight; } set { m_ImageHeight = value; } }

  public float StepSize { get { return m_StepSize; } set { m_StepSize = value; } }

  public byte IntegrationMode { get { return m_IntegrationMode; } set { m_IntegrationMode = value; } }

  public byte StreamlineColorMode { get { return m_StreamlineColorMode; } set { m_StreamlineColorMode = value; } }
}
}
