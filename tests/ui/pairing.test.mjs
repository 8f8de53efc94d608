// Browser test of the device pairing: headless Chromium opens the program, which must already be running
// with the ZalsaTro cloud stand-in as the README's "Start" says (.ci/run starts both, the stand-in with a short
// PairCodeTtl) and with no AccessToken stored. Run: node --test tests/ui/
// Chromium is driven over the DevTools protocol on a pipe (--remote-debugging-pipe), so plain Node 20 is enough.
import { test } from 'node:test';
import assert from 'node:assert/strict';
import { spawn } from 'node:child_process';
import { createHash, X509Certificate } from 'node:crypto';
import { existsSync, mkdtempSync, readFileSync, rmSync } from 'node:fs';
import { once } from 'node:events';
import { request } from 'node:https';
import { tmpdir } from 'node:os';
import { join } from 'node:path';
import { connect } from 'node:tls';

const APP_URL = process.env.MINOLIX_URL ?? 'https://localhost:5001/';
const CLOUD_URL = process.env.ZALSATRO_URL ?? 'https://localhost:5002/';
// The stand-in's pair code must run out within this (the client asks again only when its countdown ends).
const PAIRED_TIMEOUT_MS = Number(process.env.PAIRED_TIMEOUT_MS ?? 240_000);
// Node trusts its own bundle only; the localhost certificate is in the system store (README "Start").
const SYSTEM_CA = '/etc/ssl/certs/ca-certificates.crt';

const sleep = (ms) => new Promise((resolve) => setTimeout(resolve, ms));

/** SHA-256 of the public key the program serves, for Chromium's --ignore-certificate-errors-spki-list. */
async function servedSpki(url) {
	const { hostname, port } = new URL(url);
	const socket = connect({ host: hostname, port: Number(port || 443), servername: hostname, rejectUnauthorized: false });
	try {
		await once(socket, 'secureConnect');
		const key = new X509Certificate(socket.getPeerCertificate().raw).publicKey;
		return createHash('sha256').update(key.export({ type: 'spki', format: 'der' })).digest('base64');
	} finally {
		socket.destroy();
	}
}

/** An HTTPS call (a JSON body when given) checked against the system store; resolves to [status, body]. */
function httpsCall(method, url, body) {
	return new Promise((resolve, reject) => {
		const data = body === undefined ? '' : JSON.stringify(body);
		const req = request(url, {
			method,
			headers: data ? { 'content-type': 'application/json', 'content-length': Buffer.byteLength(data) } : {},
			ca: existsSync(SYSTEM_CA) ? readFileSync(SYSTEM_CA) : undefined,
			timeout: 10_000
		}, (res) => {
			let text = '';
			res.setEncoding('utf8').on('data', (chunk) => (text += chunk)).on('end', () => resolve([res.statusCode, text]));
		});
		req.on('timeout', () => req.destroy(new Error(`${method} ${url}: no answer`))).on('error', reject).end(data);
	});
}

/** Headless Chromium on a fresh profile; its DevTools protocol on fds 3 (to it) and 4 (from it), messages end in NUL. */
async function launchChromium(spki) {
	const profile = mkdtempSync(join(tmpdir(), 'minolix-ui-'));
	const proc = spawn(process.env.CHROMIUM ?? 'chromium', [
		'--headless', '--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run',
		'--disable-background-networking', '--disable-component-update', '--disable-sync',
		`--user-data-dir=${profile}`, '--remote-debugging-pipe', '--window-size=1280,900',
		`--ignore-certificate-errors-spki-list=${spki}`, 'about:blank'
	], { stdio: ['ignore', 'ignore', 'pipe', 'pipe', 'pipe'] });
	let stderr = '';
	proc.stderr.on('data', (chunk) => (stderr = (stderr + chunk).slice(-4000)));
	proc.stdio[3].on('error', () => {});
	const exited = once(proc, 'exit');

	let nextId = 0;
	let buffer = '';
	const pending = new Map();
	const exceptions = [];
	proc.stdio[4].setEncoding('utf8').on('data', (chunk) => {
		buffer += chunk;
		let end;
		while ((end = buffer.indexOf('\0')) >= 0) {
			const message = JSON.parse(buffer.slice(0, end));
			buffer = buffer.slice(end + 1);
			if (message.id && pending.has(message.id)) {
				pending.get(message.id)(message);
				pending.delete(message.id);
			} else if (message.method === 'Runtime.exceptionThrown') {
				exceptions.push(message.params.exceptionDetails.exception?.description ?? message.params.exceptionDetails.text);
			}
		}
	});
	const send = (method, params = {}, sessionId) => new Promise((resolve, reject) => {
		const id = ++nextId;
		pending.set(id, (message) => message.error
			? reject(new Error(`${method}: ${message.error.message}`))
			: resolve(message.result));
		proc.stdio[3].write(JSON.stringify({ id, method, params, sessionId }) + '\0');
	});
	const browserGone = exited.then(() => { throw new Error(`Chromium exited: ${stderr}`); });
	browserGone.catch(() => {});
	const call = (method, params, sessionId) => Promise.race([send(method, params, sessionId), browserGone]);

	const { targetInfos } = await call('Target.getTargets');
	const page = targetInfos.find((target) => target.type === 'page');
	const { sessionId } = await call('Target.attachToTarget', { targetId: page.targetId, flatten: true });
	const cdp = (method, params) => call(method, params, sessionId);
	await cdp('Runtime.enable');
	await cdp('Page.enable');

	return {
		cdp,
		exceptions,
		/** The value of a page expression (awaited when it is a promise). */
		async evaluate(expression) {
			const { result, exceptionDetails } = await cdp('Runtime.evaluate', { expression, awaitPromise: true, returnByValue: true });
			if (exceptionDetails) {
				throw new Error(`${expression}: ${exceptionDetails.exception?.description ?? exceptionDetails.text}`);
			}
			return result.value;
		},
		async close() {
			send('Browser.close').catch(() => {});
			const kill = setTimeout(() => proc.kill('SIGKILL'), 5_000);
			await exited.finally(() => clearTimeout(kill));
			rmSync(profile, { recursive: true, force: true });
		}
	};
}

test('with no token the device pair dialog pairs the agent and the dashboard shows', { timeout: PAIRED_TIMEOUT_MS + 120_000 }, async (t) => {
	const [status, configuration] = await httpsCall('GET', new URL('api/configuration', APP_URL));
	assert.equal(`${status} ${configuration}`, '200 {"status":2}', 'the agent answers and has no token yet');
	const browser = await launchChromium(await servedSpki(APP_URL));
	t.after(() => browser.close());
	const { cdp, evaluate } = browser;

	const dialogText = `[...document.querySelectorAll('.hexe-dialog')].map((dialog) => dialog.innerText).join('\\n')`;
	// Polls a page expression until it is truthy; on time-out the page's text tells what it shows instead.
	const waitFor = async (expression, what, ms = 30_000) => {
		const start = Date.now();
		for (; Date.now() - start < ms; await sleep(250)) {
			const value = await evaluate(expression);
			if (value) {
				return value;
			}
			if (/Si è verificato un errore/.test(await evaluate(dialogText))) {
				break;
			}
		}
		const shown = (await evaluate(`document.body?.innerText ?? ''`)).replace(/\s+/g, ' ').slice(0, 600);
		assert.fail(`${what}: not shown after ${Math.round((Date.now() - start) / 1000)} s; the page shows: ${shown}; page errors: ${browser.exceptions.join(' | ')}`);
	};
	// A real mouse click in the middle of the first visible element that matches.
	const click = async (selector, text) => {
		const box = await waitFor(`(() => {
			const element = [...document.querySelectorAll(${JSON.stringify(selector)})]
				.find((e) => e.offsetParent && e.innerText.includes(${JSON.stringify(text ?? '')}));
			const r = element?.getBoundingClientRect();
			return r && r.width > 0 && !element.disabled ? { x: r.x + r.width / 2, y: r.y + r.height / 2 } : null;
		})()`, `${selector} ${text ?? ''}`.trim());
		for (const type of ['mousePressed', 'mouseReleased']) {
			await cdp('Input.dispatchMouseEvent', { type, x: box.x, y: box.y, button: 'left', clickCount: 1 });
		}
	};

	// The program's address serves the app, whose client boots and, with no token, opens the pair dialog.
	await cdp('Page.navigate', { url: APP_URL });
	await waitFor(`!!document.querySelector('#app .hexe-dialog input')`, 'the device pair dialog');
	assert.match(await evaluate(dialogText), /Associazione dispositivo/);
	assert.match(await evaluate(dialogText), /Codice di licenza/);

	// An empty subscription code is refused with its message and the dialog stays on its first step.
	await click('.hexe-dialog button', 'Continua');
	await waitFor(`/Il codice di licenza è obbligatorio/.test(${dialogText})`, 'the refusal of an empty code');
	assert.ok(await evaluate(`!!document.querySelector('.hexe-dialog input')?.offsetParent`), 'the code input is still shown');

	// A code (new each run: the stand-in answers a paired subscription with its token) gives a pair code and countdown.
	await click('.hexe-dialog input');
	await cdp('Input.insertText', { text: `SUB-UI-${Date.now()}` });
	await click('.hexe-dialog button', 'Continua');
	const pairCode = await waitFor(`(document.querySelector('.hexe-dialog h1')?.innerText ?? '').replace(/\\s+/g, '')`, 'the pair code');
	assert.match(pairCode, /^[A-Z0-9]{8}$/);
	assert.match(await evaluate(dialogText), /Completamento associazione/);
	const countdown = `Number(document.querySelector('.hexe-dialog span[style*="position: absolute"]')?.innerText)`;
	const first = await waitFor(countdown, 'the countdown');
	await sleep(2_100);
	const second = await evaluate(countdown);
	assert.ok(first > 0 && second < first, `the countdown runs: ${first} then ${second}`);

	// The operator confirms the code on the cloud; when the countdown ends the client asks again and is paired.
	const [confirmStatus, confirmed] = await httpsCall('POST', new URL('_standin/pairings/confirm', CLOUD_URL), { pairCode });
	assert.equal(confirmStatus, 200, `confirm ${pairCode} on the cloud stand-in: ${confirmed}`);
	await waitFor(`/Dispositivo associato/.test(${dialogText})`, '"Dispositivo associato"', PAIRED_TIMEOUT_MS);
	assert.match(await evaluate(dialogText), /Il dispositivo è stato associato con successo/);
	assert.equal(await evaluate(`fetch('/api/configuration').then((r) => r.text())`), '{"status":1}', 'the agent stored its token');

	// Its Ok closes the alert and the dashboard is what shows.
	await click('.hexe-dialog button', 'Ok');
	await waitFor(`!document.querySelector('.hexe-dialog') && /Questa è la dashboard/.test(document.querySelector('#app').innerText)`,
		'the dashboard with no dialog');
	assert.deepEqual(browser.exceptions, []);
});
