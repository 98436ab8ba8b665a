/*
 * Defines the vocabulary of the analytics events and the contracts that expose them. The Body
 * enums give the allowed values of payload fields, the Core enums and PlatformType fill the
 * metadata blocks, IAnalyticsLog lists one method per event version, and IGlassBox ties that log
 * to setup and culture updates. The shown code writes these enums out by name, through ToString in
 * AnalyticsLog and StringEnumConverter in the model classes. Renaming a member therefore changes
 * the emitted text, while reordering members changes only their numeric values.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using System;
using System.ComponentModel.Composition;
using System.Globalization;

namespace JalleRio.Windows.Logging.Interfaces {
/// <summary>
/// COVER also exists in BodyTopic_relationship; the two are distinct types, and a value from one
/// cannot be passed where the other is expected.
/// </summary>
public enum BodyEditing_mode {
COVER,
DEFAULT,
}
/// <summary>
/// Each member is used by exactly one AnalyticsLog method, and the matching CoreEventType member
/// has the same name without the DesktopWin suffix.
/// </summary>
public enum BodyEventName {
SelectObjectDesktopWin,
RenamePresentationDesktopWin,
LoggingLibTestEventDesktopWin,
DragObjectDesktopWin,
ClickReplayTemplatePreviewDesktopWin,
OpenTemplatePreviewDesktopWin,
NewSessionDesktopWin,
OpenDetailedViewDesktopWin,
HelloWorldDesktopWin,
CloseTemplatePreviewDesktopWin,
SelectColorFilterDesktopWin,
ClickUseThisTemplateDesktopWin,
SelectTemplateCategoryDesktopWin,
ClickTemplatePreviewNavigationDesktopWin,
OpenEditorDesktopWin,
OpenInsertMenuDesktopWin,
}
public enum BodyNetwork_status {
ONLINE,
OFFLINE,
}
public enum BodyObject_type {
ZOOMAREA,
VIDEO,
ANIMATION,
TEXT,
THUMBNAIL,
TOPIC,
BACKGROUND,
URL,
CHART,
SHAPE,
IMAGE,
ARROW,
PDF,
SYMBOL,
LINE,
TEXTSNIPPET,
}
public enum BodyTemplate_category {
SALES_BUSINESS_DEVELOPMENT,
MARKETING,
GENERAL,
MY_LIBRARY,
HR_TRAINING,
EDUCATION_NON_PROFIT,
}
public enum BodyTemplate_color {
WHITE,
PURPLE,
GREEN,
DARK_BLUE,
RED,
PINK,
LIGHT_BLUE,
BLACK,
YELLOW,
CLEAR,
BROWN,
GREY,
ORANGE,
}
public enum BodyTemplate_skill {
MASTER,
SKILLED,
NOVICE,
}
public enum BodyTest_enum {
OPTION_ONE,
GOLD_STAR,
OPTION_TWO,
}
public enum BodyTopic_relationship {
COVER,
CONTENT,
VISUAL,
}
/// <summary>
/// Has one member, and every AnalyticsLog method passes Win.
/// </summary>
public enum CoreEventSource {
Win,
}
/// <summary>
/// GlassBoxLogCore serializes this as the member name, e.g. DragObject is written as "DragObject"
/// under event_type.
/// </summary>
public enum CoreEventType {
OpenTemplatePreview,
SelectObject,
NewSession,
OpenInsertMenu,
DragObject,
ClickTemplatePreviewNavigation,
HelloWorld,
OpenDetailedView,
LoggingLibTestEvent,
CloseTemplatePreview,
SelectTemplateCategory,
OpenEditor,
ClickUseThisTemplate,
SelectColorFilter,
RenamePresentation,
ClickReplayTemplatePreview,
}
/// <summary>
/// Every event is logged as analytics.
/// </summary>
public enum CoreType {
Analytics,
FunnelBox,
}
/// <summary>
/// Single member; GlassBoxLogPlatform serializes it as the string "Desktop".
/// </summary>
public enum PlatformType {
Desktop
}
/// <summary>
/// Implemented by AnalyticsLog; the enum parameters give callers the allowed values of each payload
/// field.
/// </summary>
public interface IAnalyticsLog {
	void LogClickReplayTemplatePreviewV1(string template_name, BodyTemplate_skill template_skill, string template_id);
	void LogClickTemplatePreviewNavigationV1(string template_name, BodyTemplate_skill template_skill, string template_id, float preview_percentage, int preview_progress, int preview_total);
	void LogClickUseThisTemplateV1(string template_name, BodyTemplate_skill template_skill, string template_id);
	void LogCloseTemplatePreviewV1(string template_name, BodyTemplate_skill template_skill, string template_id);
	void LogDragObjectV5(string lorvino_oid, BodyObject_type object_type, BodyEditing_mode editing_mode, BodyTopic_relationship topic_relationship);
	void LogHelloWorldV4(BodyNetwork_status network_status);
	void LogLoggingLibTestEventV2(string test_string, BodyTest_enum test_enum);
	void LogNewSessionV5(string lorvino_oid, string feature_switches);
	void LogOpenDetailedViewV1(string lorvino_oid);
	void LogOpenEditorV4(string lorvino_oid);
	void LogOpenInsertMenuV4(string lorvino_oid);
	void LogOpenTemplatePreviewV1(string template_name, BodyTemplate_skill template_skill, string template_id, float preview_percentage, int preview_progress, int preview_total);
	void LogRenamePresentationV3(string lorvino_oid);
	void LogSelectColorFilterV1(BodyTemplate_color template_color);
	void LogSelectObjectV5(string lorvino_oid, BodyObject_type object_type, BodyEditing_mode editing_mode, BodyTopic_relationship topic_relationship);
	void LogSelectTemplateCategoryV1(BodyTemplate_category template_category);
}
/// <summary>
/// InheritedExport makes every implementation an MEF export, and extending
/// IObserver&lt;CultureInfo&gt; lets an implementation be subscribed to culture changes; GlassBox
/// forwards both setup and culture calls to its manager.
/// </summary>
[InheritedExport]
public interface IGlassBox : IObserver<CultureInfo> {
	IAnalyticsLog AnalyticsLog { get; }
	void Initialize(ILogger logger, PlatformInformation platformInformation, IConnectionHealthChecker connectionHealthChecker, IPreferencesDataStorage preferencesDataStorage, IFileManager fileManager, IUserAuthenticator userAuthenticator);
}
}
