/*
 * Exposes a single analytics event logger for the Windows client. GlassBox, a shared MEF part,
 * builds one GlassBoxLoggingManager from the injected session id provider and hands that same
 * instance to an AnalyticsLog, so both hold the manager and every event and setting goes through
 * it. Initialize and the CultureInfo observer calls on GlassBox are passed straight to the
 * manager. Each AnalyticsLog method packs its arguments into an anonymous body object, turning
 * enum arguments into their member names. It then calls the manager's Log with the analytics type,
 * an event type, the Win source, a fixed schema id and Info level.
 */
using JalleRio.Windows.Logging.Interfaces;
using JalleRio.Windows.Logging.Models;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Globalization;

namespace JalleRio.Windows.Logging.Generated {
/// <summary>
/// Shared creation policy makes MEF return one GlassBox per container, so every importer of
/// IGlassBox reaches the same manager and analytics log.
/// </summary>
[PartCreationPolicy(CreationPolicy.Shared)]
public class GlassBox : IGlassBox {
	/// <summary>
	/// Created here rather than imported, and the only object GlassBox delegates to; AnalyticsLog
	/// keeps a reference to this same instance.
	/// </summary>
	private readonly GlassBoxLoggingManager glassBoxLoggingManager;

	/// <summary>
	/// The manager must be assigned before AnalyticsLog is built, because AnalyticsLog stores the
	/// reference it receives; reversing the two lines would give it null.
	/// </summary>
	public GlassBox(IGlassBoxSessionIdProvider glassBoxSessionIdProvider) {
		this.glassBoxLoggingManager = new GlassBoxLoggingManager(glassBoxSessionIdProvider);
		this.AnalyticsLog = new AnalyticsLog(this.glassBoxLoggingManager);
	}

	/// <summary>
	/// Get-only, so it is set once in the constructor and keeps pointing at the same AnalyticsLog
	/// for the life of this GlassBox.
	/// </summary>
	public IAnalyticsLog AnalyticsLog { get; }

	/// <summary>
	/// Passes every dependency on unchanged; GlassBox itself keeps none of them.
	/// </summary>
	public void Initialize(ILogger logger, PlatformInformation platformInformation, IConnectionHealthChecker connectionHealthChecker, IPreferencesDataStorage preferencesDataStorage, IFileManager fileManager, IUserAuthenticator userAuthenticator) {
		this.glassBoxLoggingManager.Initialize(logger, platformInformation, connectionHealthChecker, preferencesDataStorage, fileManager, userAuthenticator);
	}

	/// <summary>
	/// Goes through the IObserver&lt;CultureInfo&gt; interface to reach the manager's interface
	/// implementation, whereas OnNext below is called on the manager directly.
	/// </summary>
	public void OnCompleted() {
		((IObserver<CultureInfo>)this.glassBoxLoggingManager).OnCompleted();
	}

	/// <summary>
	/// Forwards the error unchanged through the same interface cast.
	/// </summary>
	public void OnError(Exception error) {
		((IObserver<CultureInfo>)this.glassBoxLoggingManager).OnError(error);
	}

	/// <summary>
	/// Culture updates pushed to this observer are handed to the manager as they arrive.
	/// </summary>
	public void OnNext(CultureInfo value) {
		this.glassBoxLoggingManager.OnNext(value);
	}
}

/// <summary>
/// Implements one method per event version; all share the same shape and differ only in body
/// fields, event type and schema id. Enum arguments are sent as ToString results, so
/// BodyTemplate_skill.NOVICE becomes the text "NOVICE", while strings, floats and ints go into the
/// body as given.
/// </summary>
class AnalyticsLog: IAnalyticsLog {
	GlassBoxLoggingManager loggingManager;

	/// <summary>
	/// Internal so that only code in this assembly, such as GlassBox, supplies the manager.
	/// </summary>
	internal AnalyticsLog(GlassBoxLoggingManager glassBoxLoggingManager) {
		this.loggingManager = glassBoxLoggingManager;
	}

	/// <summary>
	/// The template events put the event name under template_name_enum, while the object and
	/// session events below use event_name_enum, so the body key depends on which group an event
	/// belongs to.
	/// </summary>
	public void LogClickReplayTemplatePreviewV1(string template_name, BodyTemplate_skill template_skill, string template_id) {
		loggingManager.Log(
			new {
				template_name_enum = BodyEventName.ClickReplayTemplatePreviewDesktopWin.ToString(),
				template_name = template_name,
				template_skill = template_skill.ToString(),
				template_id = template_id
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.ClickReplayTemplatePreview,
			event_source: CoreEventSource.Win,
			schema_id: 1033,
			level: LogLevel.Info
		);
	}
	/// <summary>
	/// Besides the template fields, the body carries preview_percentage as a float and
	/// preview_progress and preview_total as ints, passed through as received.
	/// </summary>
	public void LogClickTemplatePreviewNavigationV1(string template_name, BodyTemplate_skill template_skill, string template_id, float preview_percentage, int preview_progress, int preview_total) {
		loggingManager.Log(
			new {
				template_name_enum = BodyEventName.ClickTemplatePreviewNavigationDesktopWin.ToString(),
				template_name = template_name,
				template_skill = template_skill.ToString(),
				template_id = template_id,
				preview_percentage = preview_percentage,
				preview_progress = preview_progress,
				preview_total = preview_total
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.ClickTemplatePreviewNavigation,
			event_source: CoreEventSource.Win,
			schema_id: 1037,
			level: LogLevel.Info
		);
	}
	public void LogClickUseThisTemplateV1(string template_name, BodyTemplate_skill template_skill, string template_id) {
		loggingManager.Log(
			new {
				template_name_enum = BodyEventName.ClickUseThisTemplateDesktopWin.ToString(),
				template_name = template_name,
				template_skill = template_skill.ToString(),
				template_id = template_id
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.ClickUseThisTemplate,
			event_source: CoreEventSource.Win,
			schema_id: 1042,
			level: LogLevel.Info
		);
	}
	public void LogCloseTemplatePreviewV1(string template_name, BodyTemplate_skill template_skill, string template_id) {
		loggingManager.Log(
			new {
				template_name_enum = BodyEventName.CloseTemplatePreviewDesktopWin.ToString(),
				template_name = template_name,
				template_skill = template_skill.ToString(),
				template_id = template_id
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.CloseTemplatePreview,
			event_source: CoreEventSource.Win,
			schema_id: 1047,
			level: LogLevel.Info
		);
	}
	/// <summary>
	/// Each of the three enum arguments is stored as its member name, so editing_mode COVER and
	/// topic_relationship COVER both appear as "COVER" under different keys.
	/// </summary>
	public void LogDragObjectV5(string lorvino_oid, BodyObject_type object_type, BodyEditing_mode editing_mode, BodyTopic_relationship topic_relationship) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.DragObjectDesktopWin.ToString(),
				lorvino_oid = lorvino_oid,
				object_type = object_type.ToString(),
				editing_mode = editing_mode.ToString(),
				topic_relationship = topic_relationship.ToString()
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.DragObject,
			event_source: CoreEventSource.Win,
			schema_id: 947,
			level: LogLevel.Info
		);
	}
	/// <summary>
	/// The only field besides the event name is network_status, e.g. OFFLINE is sent as "OFFLINE".
	/// </summary>
	public void LogHelloWorldV4(BodyNetwork_status network_status) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.HelloWorldDesktopWin.ToString(),
				network_status = network_status.ToString()
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.HelloWorld,
			event_source: CoreEventSource.Win,
			schema_id: 952,
			level: LogLevel.Info
		);
	}
	public void LogLoggingLibTestEventV2(string test_string, BodyTest_enum test_enum) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.LoggingLibTestEventDesktopWin.ToString(),
				test_string = test_string,
				test_enum = test_enum.ToString()
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.LoggingLibTestEvent,
			event_source: CoreEventSource.Win,
			schema_id: 696,
			level: LogLevel.Info
		);
	}
	/// <summary>
	/// feature_switches is one string placed in the body as received; this method does not split or
	/// parse it.
	/// </summary>
	public void LogNewSessionV5(string lorvino_oid, string feature_switches) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.NewSessionDesktopWin.ToString(),
				lorvino_oid = lorvino_oid,
				feature_switches = feature_switches
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.NewSession,
			event_source: CoreEventSource.Win,
			schema_id: 1419,
			level: LogLevel.Info
		);
	}
	public void LogOpenDetailedViewV1(string lorvino_oid) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.OpenDetailedViewDesktopWin.ToString(),
				lorvino_oid = lorvino_oid
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.OpenDetailedView,
			event_source: CoreEventSource.Win,
			schema_id: 1072,
			level: LogLevel.Info
		);
	}
	public void LogOpenEditorV4(string lorvino_oid) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.OpenEditorDesktopWin.ToString(),
				lorvino_oid = lorvino_oid
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.OpenEditor,
			event_source: CoreEventSource.Win,
			schema_id: 998,
			level: LogLevel.Info
		);
	}
	public void LogOpenInsertMenuV4(string lorvino_oid) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.OpenInsertMenuDesktopWin.ToString(),
				lorvino_oid = lorvino_oid
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.OpenInsertMenu,
			event_source: CoreEventSource.Win,
			schema_id: 1004,
			level: LogLevel.Info
		);
	}
	/// <summary>
	/// Same body fields as the navigation event above, but with the OpenTemplatePreview event type
	/// and its own schema id.
	/// </summary>
	public void LogOpenTemplatePreviewV1(string template_name, BodyTemplate_skill template_skill, string template_id, float preview_percentage, int preview_progress, int preview_total) {
		loggingManager.Log(
			new {
				template_name_enum = BodyEventName.OpenTemplatePreviewDesktopWin.ToString(),
				template_name = template_name,
				template_skill = template_skill.ToString(),
				template_id = template_id,
				preview_percentage = preview_percentage,
				preview_progress = preview_progress,
				preview_total = preview_total
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.OpenTemplatePreview,
			event_source: CoreEventSource.Win,
			schema_id: 1051,
			level: LogLevel.Info
		);
	}
	public void LogRenamePresentationV3(string lorvino_oid) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.RenamePresentationDesktopWin.ToString(),
				lorvino_oid = lorvino_oid
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.RenamePresentation,
			event_source: CoreEventSource.Win,
			schema_id: 1459,
			level: LogLevel.Info
		);
	}
	public void LogSelectColorFilterV1(BodyTemplate_color template_color) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.SelectColorFilterDesktopWin.ToString(),
				template_color = template_color.ToString()
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.SelectColorFilter,
			event_source: CoreEventSource.Win,
			schema_id: 1057,
			level: LogLevel.Info
		);
	}
	/// <summary>
	/// Same body fields as LogDragObjectV5, differing only in event name, event type and schema id.
	/// </summary>
	public void LogSelectObjectV5(string lorvino_oid, BodyObject_type object_type, BodyEditing_mode editing_mode, BodyTopic_relationship topic_relationship) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.SelectObjectDesktopWin.ToString(),
				lorvino_oid = lorvino_oid,
				object_type = object_type.ToString(),
				editing_mode = editing_mode.ToString(),
				topic_relationship = topic_relationship.ToString()
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.SelectObject,
			event_source: CoreEventSource.Win,
			schema_id: 1014,
			level: LogLevel.Info
		);
	}
	public void LogSelectTemplateCategoryV1(BodyTemplate_category template_category) {
		loggingManager.Log(
			new {
				event_name_enum = BodyEventName.SelectTemplateCategoryDesktopWin.ToString(),
				template_category = template_category.ToString()
			},
			type: CoreType.Analytics,
			event_type: CoreEventType.SelectTemplateCategory,
			event_source: CoreEventSource.Win,
			schema_id: 1062,
			level: LogLevel.Info
		);
	}
}
}
